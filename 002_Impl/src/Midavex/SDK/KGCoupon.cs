using Midavex.Internal;
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;

namespace Midavex.SDK
{
	/// <summary>
	/// 쿠폰 관련 기능을 제공합니다.
	/// </summary>
	public sealed class KGCoupon
	{
		class KGCouponResultCode {
			public static readonly int CouponInvalid		= 403;
			public static readonly int CouponUsed			= 460;
			public static readonly int CouponSoldout		= 461;
			public static readonly int CouponExpired		= 462;
			public static readonly int CouponExceed			= 463;
			public static readonly int CouponNotOwner		= 464;
			public static readonly int CouponInProgressing	= 465;
			public static readonly int CouponServerError	= 503;
		}
		
		#region ShowCoupon

		/// <summary>
		/// 쿠폰 입력 팝업을 보여줍니다.
		/// </summary>
		/// <param name="callback">처리결과를 통지 받을 콜백</param>
		private static Midavex.Base.Unity.KGFuture<KGResult> _ShowCouponPopup(Action<KGResult> callback)
		{
			using (new Logger()) {
				return InterfaceBroker.RequestAsync("Zinny://Coupon.showCouponPopup", () => {
					var reqParams = new Dictionary<string, object>();
					return reqParams;
				}, callback);
			}
		}

		/// <summary>
		/// 쿠폰 입력 팝업을 보여줍니다.
		/// </summary>
		/// <param name="callback">처리결과를 통지 받을 콜백</param>
		public static void ShowCouponPopup(KGResultCallback callback) {
			_ShowCouponPopup(delegate (KGResult x) {
				if (callback != null) callback.Invoke(x);
			});
		}
		#endregion

		#region UseCoupon
		/// <summary>
		/// 쿠폰 코드에 대하여 보상을 지급합니다.
		/// </summary>
		/// <param name="couponCode">사용할 쿠폰 코드</param>
		/// <param name="callback">처리결과를 통지 받을 콜백</param>
		private static Midavex.Base.Unity.KGFuture<KGResult> _UseCoupon(string couponCode, Action<KGResult> callback)
		{
			using (new Logger()) {
				return InterfaceBroker.RequestAsync("Zinny://Coupon.useCoupon", () => {
					var reqParams = new Dictionary<string, object>();
					reqParams.Add("couponCode", couponCode);
					return reqParams;
				}, callback);
			}
		}
		
		/// <summary>
		/// 쿠폰 코드에 대하여 보상을 지급합니다.
		/// </summary>
		/// <param name="couponCode">사용할 쿠폰 코드</param>
		/// <param name="callback">처리결과를 통지 받을 콜백</param>
		private static void UseCoupon(string couponCode, KGResultCallback callback) {
			_UseCoupon(couponCode, delegate (KGResult x) {
				if (callback != null) callback.Invoke(x);
			});
		}
		#endregion
	}
}
