using UnityEngine;

namespace EveryPang.OutGame
{
    //CS 탈퇴(삭제) 결과
    public class cs_withdraw_c : BaseProtocolClient
    {
    }

    public class cs_withdraw_packet : BasePacket<cs_withdraw_c>
    {
        private IUserInfo _uinfo;

        public cs_withdraw_packet(IUserInfo uinfo)
        {
            _uinfo = uinfo;
        }

        public override string PageName
        {
            get { return "cs_withdraw"; }
        }

        public override WWWForm MakeWWWForm()
        {
            WWWForm form = new WWWForm();

            form.AddField("uid", _uinfo.uid);
            form.AddField("ukey", _uinfo.ukey);
            return form;
        }
    }
}
