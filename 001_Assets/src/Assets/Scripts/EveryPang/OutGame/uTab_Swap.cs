/*
 * A tab that shows its state by activating tabOnObject_ or tabOffObject_, leaving exactly one of
 * the two active after each call.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uTab_Swap : uTabBase
    {
        [SerializeField]
        private GameObject tabOffObject_;
        [SerializeField]
        private GameObject tabOnObject_;

        #region Unity Event
        public override void SetTabOn(bool _on)
        {
            base.SetTabOn(_on);
            if(_on == true)
            {
                tabOnObject_.SetActive(true);
                tabOffObject_.SetActive(false);
            }
            else
            {
                tabOnObject_.SetActive(false);
                tabOffObject_.SetActive(true);
            }
        }
        /// <summary>
        /// The integer overload: 0 turns the tab off, and any other value, such as 1 or -1, turns
        /// it on.
        /// </summary>
        public void SetTabOn(int _on)
        {
            this.SetTabOn(_on == 0 ? false : true);
        }
        #endregion
    }
}
