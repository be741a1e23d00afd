/*
 * Keeps each owned character's puzzle-piece string and queues effect entries that record the piece
 * state before each change. SetCharacterInfos must run first, because it creates the piece list.
 * UpdatePuzzleInfos applies a server update and enqueues an FxCharPieceData, and
 * GetFirstNewPuzzleInfo hands those entries out oldest first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MyData.Data;
using System.Linq;

namespace EveryPang.OutGame {
    public class CharacterPuzzleInfo
    {
        #region Properties
        public List<char_piece> characterPuzzleInfos { get; private set; }
        public List<FxCharPieceData> fxPieceDataList { get; private set; }

        /// <summary>
        /// Also creates the effect queue on first read, so callers can test it before any update
        /// has run.
        /// </summary>
        public bool HasFX {
            get {
                if (fxPieceDataList == null) {
                    fxPieceDataList = new List<FxCharPieceData>();
                }
                return fxPieceDataList.Count > 0;
            }
        }
        #endregion

        #region Publc Member Function

        public void SetCharacterInfos(char_piece[] puzzles) {
            characterPuzzleInfos = new List<char_piece>(puzzles);
        }

        /// <summary>
        /// Matches char_midx and returns the stored object, so writes through it change the list;
        /// returns null when nothing matches.
        /// </summary>
        public char_piece SearchCharInfoFromIdx(int midx) {
            for (int i = 0, max = characterPuzzleInfos.Count; i < max; i++) {
                if (characterPuzzleInfos[i].char_midx == midx) {
                    return characterPuzzleInfos[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Only data[0] is read. A known character needs a piece string of the same length, or
        /// nothing changes; its old string is queued unless init_prev_piece_info is true, which
        /// updates silently. An unknown character must have exactly one '1' in its string.
        /// </summary>
        public void UpdatePuzzleInfos(char_piece[] data, int charidx = 0, bool init_prev_piece_info = false) {
            if (data == null || data.Length <= 0) {
                return;
            }

            if (fxPieceDataList == null) {
                fxPieceDataList = new List<FxCharPieceData>();
            }

            char_piece newPieceInfo = data[0];

            char_piece ownPieceInfo = null;
            ownPieceInfo = SearchCharInfoFromIdx(newPieceInfo.char_midx);

            char_piece prevPieceInfo = null;

            if (ownPieceInfo != null) {
                if (ownPieceInfo.piece.Length != newPieceInfo.piece.Length) {
                    Debug.Log("Piece Length No Match : " + ownPieceInfo.piece + "_" + newPieceInfo.piece);
                    return;
                }

                if (init_prev_piece_info == false) {
                    prevPieceInfo = new char_piece();
                    prevPieceInfo.char_midx = ownPieceInfo.char_midx;
                    prevPieceInfo.piece = string.Copy(ownPieceInfo.piece);
                }

                ownPieceInfo.piece = newPieceInfo.piece;
            }
            else {
                string newPiece = newPieceInfo.piece;

                if (newPiece.Count(delegate(char strchar) { return strchar == '1'; }) != 1)
                {
                    Debug.Log("Piece Into Check : " + newPieceInfo.piece);
                    return;
                }

                prevPieceInfo = new char_piece();
                prevPieceInfo.char_midx = newPieceInfo.char_midx;
                // The queued previous state of a new character has every '1' cleared, e.g. 0100
                // becomes 0000.
                prevPieceInfo.piece = newPieceInfo.piece.Replace("1", "0");

                characterPuzzleInfos.Add(newPieceInfo);
            }

            if (prevPieceInfo != null) {
                // charidx is stored as passed, defaulting to 0, and is not checked against
                // newPieceInfo.
                fxPieceDataList.Add(new FxCharPieceData(charidx, prevPieceInfo));
            }

            Debug.Log("New Puzzle : " + fxPieceDataList.Count + "  last add charidx : " + charidx);
        }

        public FxCharPieceData GetFirstNewPuzzleInfo() {
            if (fxPieceDataList == null || fxPieceDataList.Count <= 0) {
                return null;
            }

            FxCharPieceData data = fxPieceDataList[0];
            // Removes from the front, which gives first-in, first-out order.
            fxPieceDataList.RemoveAt(0);

            return data;
        }

        #endregion
        [System.Serializable]
        public class FxCharPieceData
        {
            public int charIdx { get; set; }
            public char_piece prevPieceInfo;

            public FxCharPieceData() {
            }

            public FxCharPieceData(int idx, char_piece piece) {
                charIdx = idx;
                prevPieceInfo = piece;
            }
        }
    }
}
