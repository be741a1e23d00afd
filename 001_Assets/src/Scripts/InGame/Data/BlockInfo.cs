/*
 * Describes one board block as a colour type plus a special modifier, and converts between that
 * pair and the shared MyData block kind enum. The eBlockKind constructor first resets every field
 * with Init, then maps the kind onto either type or special, never both. GetBlockKind and the id
 * property map back from type alone, so a block built from a special kind such as Horizontal
 * reports None. IsMatchBlock, IsLineSpecial and IsSpecial classify a block from these two fields.
 * GetRandomSpecialType picks a special from four bands of a percent roll.
 */
using System;
using MyData;
using Data = MyData.Data;

namespace EveryPang.Game
{
    [Serializable]
    public class BlockInfo : ICloneable
    {
        /// <summary>
        /// Numeric values matter: IsMatchBlock treats RANDOM through BOBO (1 to 8) as match
        /// colours, so a new colour has to sit inside that range, and ROCKS keeps its separate
        /// value 101.
        /// </summary>
        public enum Type
        {
            NONE = 0,
            RANDOM = 1,
            WATSON = 2,
            HOOD = 3,
            TOTO = 4,
            YOYO = 5,
            LUNA = 6,
            KUKU = 7,
            BOBO = 8,
            RAINBOW = 9,
            MATERIAL = 10,
            POISON_MUSHROOM = 11,
            CHARACTER_PIECE = 12,
            ROCKS = 101
        }

        public enum Special
        {
            NONE = 0,
            VERTICAL = 1,
            HORIZONTAL = 2,
            BIG = 3,
            BUTTERFLY = 4,
            /// <summary>
            /// The extra names share values with the first three, so comparisons treat NORMAL and
            /// NONE alike, and ToString on such a value may yield either name.
            /// </summary>
            NORMAL = NONE, TEMPORARY_LINE = VERTICAL, PERMANENCE_LINE = HORIZONTAL,  // 이전 버전의 이름
        }

        //--------------------------------------------------------------------------------------------------
        public string id { get { return blockKind.ToString(); } }

        //--------------------------------------------------------------------------------------------------
        public MyData.Data.eBlockKind blockKind { get { return GetBlockKind(); } }

        //--------------------------------------------------------------------------------------------------
        public Type type;
        public Special special;

        /// <summary>
        /// Reset by Init to false and 0 and carried over by Clone; nothing else in this class reads
        /// them.
        /// </summary>
        public bool rocksFlag;
        public int rocksCursor;

        //--------------------------------------------------------------------------------------------------
        public BlockInfo()
        {
            Init();
        }

        //--------------------------------------------------------------------------------------------------
        public BlockInfo(MyData.Data.eBlockKind block_kind)
        {
            // Init runs first, so every field the matched case doesn't set keeps its reset value.
            // A special kind leaves type NONE. Kinds with no case, such as Random, PoisonMushroom
            // or BlockRocks, give a plain NONE block.
            Init();
            switch (block_kind)
            {
                case Data.eBlockKind.Bear_Watson: type = Type.WATSON; break;
                case Data.eBlockKind.Chick_Hood: type = Type.HOOD; break;
                case Data.eBlockKind.Dog_Toto: type = Type.TOTO; break;
                case Data.eBlockKind.Cat_Yoyo: type = Type.YOYO; break;
                case Data.eBlockKind.Rabbit_Luna: type = Type.LUNA; break;
                case Data.eBlockKind.Sheep_Kuku: type = Type.KUKU; break;
                case Data.eBlockKind.Owl_Bobo: type = Type.BOBO; break;
                case Data.eBlockKind.Horizontal: special = Special.HORIZONTAL; break;
                case Data.eBlockKind.Vertical: special = Special.VERTICAL; break;
                case Data.eBlockKind.Big: special = Special.BIG; break;
                case Data.eBlockKind.Butterfly: special = Special.BUTTERFLY; break;
                case Data.eBlockKind.Rainbow: type = Type.RAINBOW; break;
                case Data.eBlockKind.BlockMaterial: type = Type.MATERIAL; break;
                case Data.eBlockKind.CharSpecialPiece: type = Type.CHARACTER_PIECE; break;
                default: type = Type.NONE; break;
            }
        }

        //--------------------------------------------------------------------------------------------------
        public void Init()
        {
            type = Type.NONE;
            special = Special.NONE;
            rocksFlag = false;
            rocksCursor = 0;
        }

        //--------------------------------------------------------------------------------------------------
        public bool IsMatchBlock()
        {
            // The uint casts make this a single range test. NONE (0) and RAINBOW (9) or higher
            // fail, and so would any negative value, which wraps to a large unsigned number.
            // Example: TOTO is 4, inside 1..8, so the result is true.
            if ((uint)type >= (uint)Type.RANDOM && (uint)type <= (uint)Type.BOBO)
            {
                return true;
            }
            return false;
        }

        //--------------------------------------------------------------------------------------------------
        public bool IsLineSpecial()
        {
            return special == Special.HORIZONTAL || special == Special.VERTICAL;
        }

        //--------------------------------------------------------------------------------------------------
        public bool IsSpecial()
        {
            // A special modifier only counts on a match colour, while RAINBOW counts by its type
            // alone. Example: type NONE with special VERTICAL, which is what the Vertical kind
            // constructor builds, gives false.
            return (IsMatchBlock() == true && special != Special.NONE)
                || type == Type.RAINBOW;
        }

        public object Clone()
        {
            // Every field is an enum, bool or int, so the shallow copy is fully independent of the
            // original.
            return MemberwiseClone();
        }

        //--------------------------------------------------------------------------------------------------
        public static Special GetRandomSpecialType()
        {
            Special special = Special.NONE;

            // Bands are half-open. Below 25 gives VERTICAL, 25 up to 50 gives HORIZONTAL and 50 up
            // to 75 gives BIG. Every other value, including any above 100, gives BUTTERFLY.
            // Example: 49.9 gives HORIZONTAL and 50.0 gives BIG.
            float per = Evdanix.Util.GetPercent();
            if (per < 25.0f) special = Special.VERTICAL;
            else if (per < 50.0f) special = Special.HORIZONTAL;
            else if (per < 75.0f) special = Special.BIG;
            else special = Special.BUTTERFLY;

            return special;
        }

        //--------------------------------------------------------------------------------------------------
        public Data.eBlockKind GetBlockKind()
        {
            return GetBlockKind(type);
        }

        //--------------------------------------------------------------------------------------------------
        public static Data.eBlockKind GetBlockKind(Type block_type)
        {
            // Inverse of the constructor's type mapping. RANDOM, POISON_MUSHROOM and ROCKS map
            // here even though the constructor never produces them, and NONE falls to None.
            switch (block_type)
            {
                case Type.RANDOM: return Data.eBlockKind.Random;
                case Type.WATSON: return Data.eBlockKind.Bear_Watson;
                case Type.HOOD: return Data.eBlockKind.Chick_Hood;
                case Type.TOTO: return Data.eBlockKind.Dog_Toto;
                case Type.YOYO: return Data.eBlockKind.Cat_Yoyo;
                case Type.LUNA: return Data.eBlockKind.Rabbit_Luna;
                case Type.KUKU: return Data.eBlockKind.Sheep_Kuku;
                case Type.BOBO: return Data.eBlockKind.Owl_Bobo;
                case Type.RAINBOW: return Data.eBlockKind.Rainbow;
                case Type.MATERIAL: return Data.eBlockKind.BlockMaterial;
                case Type.POISON_MUSHROOM: return Data.eBlockKind.PoisonMushroom;
                case Type.CHARACTER_PIECE: return Data.eBlockKind.CharSpecialPiece;
                case Type.ROCKS: return Data.eBlockKind.BlockRocks;
                default: return Data.eBlockKind.None;
            }
        }

        //--------------------------------------------------------------------------------------------------
        public static Data.eBlockKind GetBlockKind(Special block_special)
        {
            // Specials are mapped apart from types, and NONE returns None.
            switch (block_special)
            {
                case Special.VERTICAL: return Data.eBlockKind.Vertical;
                case Special.HORIZONTAL: return Data.eBlockKind.Horizontal;
                case Special.BIG: return Data.eBlockKind.Big;
                case Special.BUTTERFLY: return Data.eBlockKind.Butterfly;
                default: return Data.eBlockKind.None;
            }
        }

        //--------------------------------------------------------------------------------------------------
        public static string GetId(Type block_type)
        {
            // Gives the same string as the id property of a block whose type is block_type.
            return GetBlockKind(block_type).ToString();
        }
    }
}
