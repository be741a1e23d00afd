/*
 * Declares an out-game UI contract: a UI type plus calls to open and close it. Both enums hold
 * only Max.
 */
namespace NewOutGame
{
    using UnityEngine;
    using UnityEngine.UI;
    using EveryPang.OutGame;
    using Spine;

    public enum OutGameUIType
    {
        Max
    }

    public enum OutGameUIDepth
    {
        Max
    }

    public interface IOutgmaeUI
    {
        OutGameUIType       UIType { get;}
        void                OpenUI();
        void                CloseUI( );
    }
}
