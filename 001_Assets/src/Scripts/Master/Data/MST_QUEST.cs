/*
 * Maps one quest row from a SQLite master table to read-only properties, set either by the full
 * constructor or by OnSetData. As an ATripleKeyData subclass it names three keys, reported by
 * GetKey1Type, GetKey2Type and GetKey3Type as id, kind and location, all int. goal_block and
 * goods_type are cast from integers, and three columns are read as strings. GetInstance returns an
 * empty instance whose ints are 0 and strings null until filled.
 */
using System;
using System.Text;
using UnityEngine;

namespace MyData.Data
{
    public class MST_QUEST : ATripleKeyData
    {

        // 코드 생성기 쪽에서 Data 파일을 그냥 생성하니까
        // 혹시라도 다른 이유로 생성자가 없는 경우 방지
        public MST_QUEST() { }

        /// <summary>
        /// The parameter order matches both the property order and the column order in OnSetData,
        /// so the in-memory path and the query path fill the same set of properties. Arguments are
        /// copied without checks.
        /// </summary>
        public MST_QUEST(
              int _id
            , int _ver
            , int _kind
            , int _group_kind
            , int _location
            , int _move
            , int _next_id
            , int _npc
            , int _quest_type
            , string _quest_goal_id
            , eBlockKind _goal_block
            , int _goal_val
            , int _goal_vol
            , int _goal_time
            , eGoodsType _goods_type
            , int _goods_price
            , int _goods_vol
            , string _quest_title
            , string _quest_story
        )
        {
              id = _id;
              ver = _ver;
              kind = _kind;
              group_kind = _group_kind;
              location = _location;
              move = _move;
              next_id = _next_id;
              npc = _npc;
              quest_type = _quest_type;
              quest_goal_id = _quest_goal_id;
              goal_block = _goal_block;
              goal_val = _goal_val;
              goal_vol = _goal_vol;
              goal_time = _goal_time;
              goods_type = _goods_type;
              goods_price = _goods_price;
              goods_vol = _goods_vol;
              quest_title = _quest_title;
              quest_story = _quest_story;
        }

        public int          id                                     { get; private set; }
        public int          ver                                    { get; private set; }
        public int          kind                                   { get; private set; }
        public int          group_kind                             { get; private set; }
        public int          location                               { get; private set; }
        public int          move                                   { get; private set; }
        /// <summary>
        /// next_id is held as a plain int. Nothing here checks that it names an existing quest id.
        /// </summary>
        public int          next_id                                { get; private set; }
        public int          npc                                    { get; private set; }
        public int          quest_type                             { get; private set; }
        /// <summary>
        /// quest_goal_id is a string column although most other ids here are ints, which is why
        /// OnSetData reads it with GetString.
        /// </summary>
        public string       quest_goal_id                          { get; private set; }
        public eBlockKind   goal_block                             { get; private set; }
        public int          goal_val                               { get; private set; }
        public int          goal_vol                               { get; private set; }
        public int          goal_time                              { get; private set; }
        public eGoodsType   goods_type                             { get; private set; }
        public int          goods_price                            { get; private set; }
        public int          goods_vol                              { get; private set; }
        public string       quest_title                            { get; private set; }
        public string       quest_story                            { get; private set; }

        /// <summary>
        /// Copies the current query row into every property by column name. A spelling change in
        /// any literal here affects only the column that literal names.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
              id = _query.GetInteger("id");
              ver = _query.GetInteger("ver");
              kind = _query.GetInteger("kind");
              group_kind = _query.GetInteger("group_kind");
              location = _query.GetInteger("location");
              move = _query.GetInteger("move");
              next_id = _query.GetInteger("next_id");
              npc = _query.GetInteger("npc");
              quest_type = _query.GetInteger("quest_type");
              quest_goal_id = _query.GetString("quest_goal_id");
              // goal_block and goods_type are unchecked enum casts, so unknown numbers stay as
              // unnamed enum values.
              goal_block = (eBlockKind)_query.GetInteger("goal_block");
              goal_val = _query.GetInteger("goal_val");
              goal_vol = _query.GetInteger("goal_vol");
              goal_time = _query.GetInteger("goal_time");
              goods_type = (eGoodsType)_query.GetInteger("goods_type");
              goods_price = _query.GetInteger("goods_price");
              goods_vol = _query.GetInteger("goods_vol");
              quest_title = _query.GetString("quest_title");
              quest_story = _query.GetString("quest_story");
        }

    public static AData GetInstance()
		{
			return new MST_QUEST();
		}				

    public override Type GetKey1Type()
		{
			// First key, id, reports typeof(int) on any instance.
			return id.GetType();
		}

    public override Type GetKey2Type()
		{
			// kind and location are the second and third keys. Both are int, so the reported types
			// are typeof(int) no matter which row was loaded.
			return kind.GetType();
		}

    public override Type GetKey3Type()
		{
			return location.GetType();
		}
    
	}
}
