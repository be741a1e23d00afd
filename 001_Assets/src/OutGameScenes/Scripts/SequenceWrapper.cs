using System;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
    /// <summary>
    /// NetworkManager의 시퀀스 목록(SequenceType[])을 순서대로 진행한다.
    /// 시퀀스가 changeType을 정하면 그 시퀀스로 넘어가고, 끝나면 목록의 다음 시퀀스로 이어간다.
    /// </summary>
    public class SequenceWrapper
    {
        // SequenceType -> 해당 시퀀스 클래스 (SequenceBase 파생 클래스의 type 으로 찾는다)
        private static Dictionary<SequenceType, Type> sequenceClassTable_ = null;

        private readonly Dictionary<SequenceType, SequenceBase> sequenceTable_ = new Dictionary<SequenceType, SequenceBase>();
        private SequenceType[] sequenceList_ = new SequenceType[0];
        private int listIndex_ = 0;

        private Action onEnd_;
        private Action<SequenceBase> onStatePlay_;
        private Action<SequenceBase> onStateEnd_;
        private Action<SequenceBase> onStateError_;

        public SequenceBase Current { get; private set; }
        public bool IsEnd { get; private set; }

        public SequenceWrapper()
        {
            IsEnd = true;
        }

        public void SetSequenceList(SequenceType[] _list)
        {
            sequenceList_ = _list;
        }

        public void SetDelegate(Action _end, Action<SequenceBase> _statePlay, Action<SequenceBase> _stateEnd, Action<SequenceBase> _stateError)
        {
            onEnd_ = _end;
            onStatePlay_ = _statePlay;
            onStateEnd_ = _stateEnd;
            onStateError_ = _stateError;
        }

        public void StartSequence(SequenceType _type)
        {
            listIndex_ = Math.Max(0, Array.IndexOf(sequenceList_, _type));
            IsEnd = false;
            Play(_type);
        }

        public void UpdateSequenceWrapper()
        {
            SequenceBase cur = Current;
            cur.PerCheckState();

            if (!string.IsNullOrEmpty(cur.ErrorStr))
            {
                IsEnd = true;
                if (onStateError_ != null)
                    onStateError_(cur);
                return;
            }

            if (cur.changeType != SequenceType.MAX)
            {
                // 목록 위치는 그대로 두고 지정된 시퀀스로 넘어간다 (ex: DATAPATCHCHECK -> DATAPATCH / DATALOAD)
                SequenceType next = cur.changeType;
                cur.changeType = SequenceType.MAX;
                if (onStateEnd_ != null)
                    onStateEnd_(cur);
                Play(next);
                return;
            }

            if (!cur.IsEnd)
                return;

            if (onStateEnd_ != null)
                onStateEnd_(cur);

            if (Current != cur)
                return; // stateend 에서 새로 시작한 경우

            listIndex_++;
            if (listIndex_ < sequenceList_.Length)
            {
                Play(sequenceList_[listIndex_]);
            }
            else
            {
                IsEnd = true;
                if (onEnd_ != null)
                    onEnd_();
            }
        }

        /// <summary>
        /// 끝난 목록 시퀀스 수 / 전체 수 (0 ~ 1)
        /// </summary>
        public float GetProgress()
        {
            if (sequenceList_.Length == 0)
                return 1f;

            int done = IsEnd ? sequenceList_.Length : listIndex_;
            return (float)done / sequenceList_.Length;
        }

        private void Play(SequenceType _type)
        {
            SequenceBase seq = GetSequence(_type);
            seq.Prev = Current;
            if (Current != null)
                Current.Next = seq;
            Current = seq;

            if (onStatePlay_ != null)
                onStatePlay_(seq);

            seq.SetSequence();
        }

        private SequenceBase GetSequence(SequenceType _type)
        {
            SequenceBase seq;
            if (!sequenceTable_.TryGetValue(_type, out seq))
            {
                if (sequenceClassTable_ == null)
                {
                    sequenceClassTable_ = new Dictionary<SequenceType, Type>();
                    foreach (Type t in typeof(SequenceBase).Assembly.GetTypes())
                    {
                        if (t.IsAbstract || !t.IsSubclassOf(typeof(SequenceBase)))
                            continue;
                        sequenceClassTable_[((SequenceBase)Activator.CreateInstance(t)).type] = t;
                    }
                }

                seq = (SequenceBase)Activator.CreateInstance(sequenceClassTable_[_type]);
                sequenceTable_.Add(_type, seq);
            }
            return seq;
        }
    }
}
