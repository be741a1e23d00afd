using System;

namespace MyData.Data
{
#if false // eItemKind is defineData.cs's (None, Ready, Ingame), the one the code uses
    public enum eItemKind{
        NORMAL=0,
        SKILL=1,
        RANDOM=2
    };
#endif
    public class MST_ITEM : ADoubleKeyData
    {
        public MST_ITEM ()
        {}
        public MST_ITEM (int id, int ver, string item_name_id, string item_desc_id, eItemKind item_kind, int random_id, int item_array)
        {
            this.id = id;
            this.ver = ver;
            this.item_name_id = item_name_id;
            this.item_desc_id = item_desc_id;
            this.item_kind = item_kind;
            this.random_id = random_id;
            this.item_array = item_array;
        }
        public int id { get; private set; }
        public int ver { get; private set; }
        public string item_name_id { get; private set; }
        public string item_desc_id { get; private set; }
        public eItemKind item_kind { get; private set; }
        public int random_id { get; private set; }
        public int item_array { get; private set; }

        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger("id");
            ver = _query.GetInteger("ver");
            item_name_id = _query.GetString("item_name_id");
            item_desc_id = _query.GetString("item_desc_id");
            item_kind = (eItemKind)_query.GetInteger("item_kind");
            random_id = _query.GetInteger("random_id");
            item_array = _query.GetInteger("item_array");
		}
		public static AData GetInstance()
		{
			return new MST_ITEM();
		}
		public override Type GetKey1Type()
		{
			return id.GetType();
		}
        public override Type GetKey2Type()
        {
            return item_kind.GetType();
        }
    }
}
