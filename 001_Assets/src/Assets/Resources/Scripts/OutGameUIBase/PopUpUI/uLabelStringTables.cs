/*
 * Fills a label from the string table once at Start, keeping the existing text when the id or the
 * lookup result is empty, then invokes stringSetEnd in every case.
 */
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uLabelFromStringTable : MonoBehaviour
    {
        public UILabel labelTarget;
        public string stringID;

        public Action stringSetEnd;

        private void Start()
        {
            if(labelTarget != null && !string.IsNullOrEmpty(stringID))
            {
                var desc = StringLocalUtil.GetStrTable(stringID);
                if (!string.IsNullOrEmpty(desc))
                    labelTarget.text = desc;
            }
            if (stringSetEnd != null)
                stringSetEnd();
        }
    }
}
