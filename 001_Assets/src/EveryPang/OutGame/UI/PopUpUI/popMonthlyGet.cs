/*
 * Shows a popup for a received monthly reward. popMonthlyGetData builds its text from a
 * MonthlyInfo when it is constructed. OnOpened passes that data to ShowNData, which sets the
 * description and plays a sound. The stored close callback runs after the close animation ends.
 */
using UnityEngine;
using EveryPang.Game;
using EveryPang.Common;

namespace EveryPang.OutGame
{
    public class popMonthlyGet : uOutGamePopUpUIAnimationBase
    {
        public override eOutGamePopUpUIType GetUIType()
        {
            return eOutGamePopUpUIType.POP_MonthlyGet;
        }

        public UILabel descriptionLabel;

        System.Action ClickCloseDel;

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            popMonthlyGetData pdata = _optionBase as popMonthlyGetData;
            ShowNData(pdata);
        }

        public void ShowNData(popMonthlyGetData data, System.Action close = null)
        {
            // Overwritten on each call; OnOpened passes none, so any earlier callback is cleared.
            ClickCloseDel = close;

            if (data == null)
            {
                Debug.Log("popMonthlyGet : PopUP Data is Null");
                return;
            }

            // An empty message leaves the label's current text.
            if (!string.IsNullOrEmpty(data.message_))
                descriptionLabel.text = data.message_;

            SoundManager.Instance.PlayFx("congratulation", false);
        }

        public void OnClickConfirm()
        {
            OnClickClose();
        }

        protected override void OnCloseAnimationEnd()
        {
            base.OnCloseAnimationEnd();
            if (ClickCloseDel != null)
                ClickCloseDel();
        }
    }

    public class popMonthlyGetData : OutGameUIOptionBase
    {
        public MonthlyInfo monthlyInfo;
        public string title_ = string.Empty;
        public string message_ = string.Empty;

        public popMonthlyGetData(MonthlyInfo monthly_info)
        {
            monthlyInfo = monthly_info;

            title_ = StringLocalUtil.GetStrTable("store_daily_ruby_01");
            // The count starts at 30 and is reduced by end_time, or by end_time_2 when end_time is
            // -1. With end_time 5 the count is 25; with both at -1 it stays 30.
            int duration = 30;
            if (monthly_info.cachedMonthlyData.end_time != -1)
                duration -= monthly_info.cachedMonthlyData.end_time;
            else if (monthly_info.cachedMonthlyData.end_time_2 != -1)
                duration -= monthly_info.cachedMonthlyData.end_time_2;

            // The count is formatted into one table string, and a second table string follows on a
            // new line.
            message_ = string.Format(StringLocalUtil.GetStrTable("store_daily_ruby_03"), duration) + "\n" + StringLocalUtil.GetStrTable("check_maill");
        }
    }
}
