/*
 * Abstract base for Unity WWW request packets: it keeps the last successful response text and
 * compares two packets by page name and encoded form body.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public abstract class Packet : IPacket
    {
        public abstract string PageName { get; }
        public abstract WWW GetWWW();
        public abstract WWW Repeat(int count);
        public abstract void Clear();
        public abstract WWWForm MakeWWWForm();
        public string cachedResult { get; protected set; }

        public virtual void OnSuccess(string text)
        {
            cachedResult = text;
        }

        public bool Equal(Packet packet)
        {
            if (this.PageName != packet.PageName)
                return false;

            WWWForm form1 = this.MakeWWWForm();
            WWWForm form2 = packet.MakeWWWForm();
            // If either form is null, the packets count as equal only when both are null.
            if (form1 == null || form2 == null)
                return form1 == form2;

            // Bodies are compared as decoded UTF-8 strings, so the same fields added in a
            // different order compare unequal.
            string temp1 = System.Text.Encoding.UTF8.GetString(form1.data);
            string temp2 = System.Text.Encoding.UTF8.GetString(form2.data);

            return temp1 == temp2;
        }
    }
}
