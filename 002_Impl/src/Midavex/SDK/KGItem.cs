using Midavex.Base;
using System;
using System.Collections.Generic;

namespace Midavex.SDK
{
	/// <summary>
	/// 플랫폼에 쌓인 아이템을 제어하는 클래스입니다.
	/// </summary>
	[Serializable]
	public sealed class KGItem : KGObject<string, object>
	{
		internal KGItem(Dictionary<string, object> dic) : base(dic) {
		}

		/// <summary>
		/// 아이템에 대한 식별자 값을 가져옵니다. 다른 보상과 구분하기 위한 키값입니다.
		/// </summary>
		public string itemId
		{
			get { return GetValueOrDefault(keyItemId, (string)null); }
		}

		/// <summary>
		/// CP에서 정의한 아이템 코드를 가져옵니다.
		/// </summary>
		public string itemCode
		{
			get { return GetValueOrDefault(keyItemCode, (string)null); }
		}
		
		/// <summary>
		/// 아이템의 수량을 얻습니다. 수량이 1이상인 아이템만 존재합니다.
		/// </summary>
		public long quantity
		{
			// An absent quantity reads as 0, which the summary rules out for real items, so 0
			// signals a missing field.
			get { return GetValueOrDefault(keyQuantity, 0L); }
		}

		/// <summary>
		/// 보상에 대한 유효한 시간을 가져옵니다. 유효시간 이후에는 아이템을 얻을 수 없게 됩니다.
		/// </summary>
		public long validityTime
		{
			get { return GetValueOrDefault(keyValidateTime, 0L); }
		}
		
		/// <summary>
		/// 보상에 대한 만료 시간을 가져옵니다. 만료시간이 지나면 보상을 아예 수령할 수 없습니다.
		/// </summary>
		public long expiryTime
		{
			get { return GetValueOrDefault(keyExpiryTime, 0L); }
		}

		/// <summary>
		/// 아이템의 상태를 가져옵니다.
		/// </summary>
		public KGItemState state {
			// An item with no state field reads as Expired.
			get { return GetValueOrDefault(keyState, KGItemState.Expired); }
		}

		/// <summary>
		/// 객체를 자세한 문자열로 표현합니다.
		/// </summary>
		/// <returns>객체를 나타낸 문자열</returns>
		public override string ToString()
		{
			return string.Format("<KGItem(itemId:{0}, itemCode:{1}, quantity:{2}, expiryTime:{3}, validityTime:{4}, state:{5})>",
				itemId, itemCode, quantity, expiryTime, validityTime, state.ToString());
		}

		static readonly string keyItemId		= "itemId";
		static readonly string keyItemCode		= "itemCode";
		static readonly string keyQuantity		= "quantity";
		/// <summary>
		/// The stored key is "expiredTime" while the property is expiryTime; the key must match the
		/// incoming dictionary, not the property name.
		/// </summary>
		static readonly string keyExpiryTime	= "expiredTime";
		static readonly string keyValidateTime	= "validityTime";
		static readonly string keyState			= "state";
	}
}
