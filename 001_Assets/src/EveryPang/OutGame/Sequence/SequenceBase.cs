/*
 * Base for steps that a Unity coroutine can yield on: the coroutine keeps waiting until IsEnd
 * becomes true. SetSequence resets the step, and subclasses override it to start their work and
 * set IsEnd when that work finishes.
 */
namespace EveryPang.OutGame 
{
	public abstract class SequenceBase : UnityEngine.CustomYieldInstruction
	{
		#region 변수
		public SequenceBase Prev;
		public SequenceBase Next;
		public SequenceType changeType = SequenceType.MAX;

		public bool IsEnd { get; protected set; }
		public virtual SequenceType type { get { return SequenceType.MAX; } }
		public abstract string Message { get; }

		public string ErrorStr { get; protected set; }

		public override bool keepWaiting { get { return !IsEnd; } }
		#endregion

		#region CustomFunc
		public void SetNext() => IsEnd = true;

		protected virtual void ResetSequence()
		{
			// IsEnd must be cleared here so that a reused step makes a yielding coroutine wait
			// again; otherwise keepWaiting would return false at once.
			IsEnd = false;
			changeType = SequenceType.MAX;

			ErrorStr = string.Empty;
		}

		/// <summary>
		/// 시퀀스 시작 세팅
		/// </summary>
		public virtual void SetSequence() => ResetSequence();
		/// <summary>
		/// move시 체크되는 상태들..(ex 네트워크 상태)
		/// </summary>
		public virtual void PerCheckState() { }
		#endregion
    }
}
