/*
 * Defines serializable per-cell layer records (dummy, device, back, hiding, front, skin and boss),
 * the spider-web and turret area settings, and StageDisposeInfo, which bundles one record of each
 * layer with a CellInfo and a BlockInfo. Each record has a Type enum, an Init that restores its
 * defaults, a Clone, and a mapping from its type to MyData.Data.eBlockKind whose name serves as
 * its id. StageDisposeInfo.Init and Clone pass the same call to every member, so adding a layer
 * means extending both methods.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
namespace EveryPang.Game
{
    [Serializable]
    public class DummyInfo : ICloneable
    {
        public enum Type
        {
            NONE = 0,
            HAY = 1,
            EGG_WORKER = 2,
            ROCKS = 3,
            TURRET = 4,
            COLOR_BOX = 5,

            CHARACTER_PIECE = 101,

            MATERIAL = 102,

            PHOENIX_EGG = 103,
        }
        public enum TurretType
        {
            ROCKS = 0,
            ICE = 1,
        }
        public Type type;
        public bool material = false;
        public TurretType turretType;
        public int level = 1;
        public int createTurn = 3;
        public int obstockBlockLevel = 1;

        public BlockInfo.Type blockType = BlockInfo.Type.WATSON;

        public DummyInfo()
        {
        }
        public string id { get { return blockKind.ToString(); } }
        public MyData.Data.eBlockKind blockKind { get { return GetBlockKind(); } }
        public void Init()
        {
            type = Type.NONE;
            level = 1;
            material = false;
            turretType = TurretType.ROCKS;
            createTurn = 3;
            obstockBlockLevel = 1;
            blockType = BlockInfo.Type.WATSON;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public MyData.Data.eBlockKind GetBlockKind()
        {
            return GetBlockKind(this.type);
        }

        /// <summary>
        /// Only six types have a block kind. NONE, COLOR_BOX and PHOENIX_EGG fall through to
        /// eBlockKind.None, so their id is "None".
        /// </summary>
        public static MyData.Data.eBlockKind GetBlockKind(Type dummy_type)
        {
            switch (dummy_type)
            {
                case Type.HAY: return MyData.Data.eBlockKind.Hay;
                case Type.EGG_WORKER: return MyData.Data.eBlockKind.EggWorker;
                case Type.ROCKS: return MyData.Data.eBlockKind.Rocks;
                case Type.TURRET: return MyData.Data.eBlockKind.Turret;
                case Type.CHARACTER_PIECE: return MyData.Data.eBlockKind.CharSpecialPiece;
                case Type.MATERIAL: return MyData.Data.eBlockKind.BlockMaterial;
            }

            return MyData.Data.eBlockKind.None;
        }
        /// <summary>
        /// Gives the same string as id for an instance of that type, without needing an instance.
        /// </summary>
        public static string GetId(Type block_type)
        {
            return GetBlockKind(block_type).ToString();
        }
    }
    [Serializable]
    public class DeviceInfo : ICloneable
    {
        public enum Type
        {
            NONE = 0,

            ANIMAL_BOX = 1,

            HYPNOTICS = 2,

            ANIMAL_LOCK = 3,
        }
        public Type type;

        public int blockCount;

        public BlockInfo.Type blockType = BlockInfo.Type.WATSON;

        public DeviceInfo()
        {
        }
        public string id { get { return blockKind.ToString(); } }
        public MyData.Data.eBlockKind blockKind { get { return GetBlockKind(); } }
        public void Init()
        {
            type = Type.NONE;
            blockType = BlockInfo.Type.WATSON;
            blockCount = 0;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public MyData.Data.eBlockKind GetBlockKind()
        {
            return GetBlockKind(this.type);
        }

        /// <summary>
        /// Only ANIMAL_BOX maps to a block kind; HYPNOTICS, ANIMAL_LOCK and NONE give
        /// eBlockKind.None.
        /// </summary>
        public static MyData.Data.eBlockKind GetBlockKind(Type device_type)
        {
            switch (device_type)
            {
                case Type.ANIMAL_BOX: return MyData.Data.eBlockKind.AnimalBox;
            }

            return MyData.Data.eBlockKind.None;
        }
        public static string GetId(Type block_type)
        {
            return GetBlockKind(block_type).ToString();
        }
    }
    [Serializable]
    public class BackInfo : ICloneable
    {
        public enum Type
        {
            NONE = 0,

            POISON = 1,

            ANTIDOTES = 2,
        }
        public Type type;

        public int level = 1;

        public BackInfo()
        {
        }
        public string id { get { return blockKind.ToString(); } }
        public MyData.Data.eBlockKind blockKind { get { return GetBlockKind(); } }
        public void Init()
        {
            type = Type.NONE;
            level = 1;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public MyData.Data.eBlockKind GetBlockKind()
        {
            return GetBlockKind(this.type);
        }

        /// <summary>
        /// POISON and ANTIDOTES each map to their own back kind, and NONE maps to None.
        /// </summary>
        public static MyData.Data.eBlockKind GetBlockKind(Type back_type)
        {
            switch (back_type)
            {
                case Type.POISON: return MyData.Data.eBlockKind.BackPioson;
                case Type.ANTIDOTES: return MyData.Data.eBlockKind.BackAntidotes;
            }

            return MyData.Data.eBlockKind.None;
        }
        public static string GetId(Type block_type)
        {
            return GetBlockKind(block_type).ToString();
        }
    }
    [Serializable]
    public class HidingInfo : ICloneable
    {
        public enum Type
        {
            NONE = 0,

            BLUEPRINT = 1,

            CHARACTER_PIECE = 2,
        }
        public enum Size
        {
            S1X1 = 0,

            S2X2 = 1,

            S3X3 = 2,
        }
        public Type type;
        public Size size;

        public Define.Point benchmarkCoord = new Define.Point();
        public List<Define.Point> groupCoordList = new List<Define.Point>();

        /// <summary>
        /// Unlike most records, the default constructor calls Init, so benchmarkCoord starts at
        /// (-1, -1).
        /// </summary>
        public HidingInfo()
        {
            Init();
        }
        /// <summary>
        /// Copies type, size and the group coordinates into this instance's own list, but sets
        /// benchmarkCoord to (-1, -1) instead of copying it.
        /// </summary>
        public HidingInfo(HidingInfo hiding_info)
        {
            this.type = hiding_info.type;
            this.size = hiding_info.size;

            benchmarkCoord.x = -1;
            benchmarkCoord.y = -1;
            groupCoordList.Clear();
            groupCoordList.AddRange(hiding_info.groupCoordList);
        }
        public string id { get { return blockKind.ToString(); } }
        public MyData.Data.eBlockKind blockKind { get { return GetBlockKind(); } }
        public void Init()
        {
            this.type = Type.NONE;
            size = Size.S1X1;

            benchmarkCoord.x = -1;
            benchmarkCoord.y = -1;
            groupCoordList.Clear();
        }
        /// <summary>
        /// An instance counts as the benchmark when it holds at least one group coordinate.
        /// </summary>
        public bool IsBenchmark()
        {
            return (groupCoordList.Count > 0);
        }

        /// <summary>
        /// MemberwiseClone copies the list reference, so the clone and the original share one
        /// groupCoordList.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public MyData.Data.eBlockKind GetBlockKind()
        {
            return GetBlockKind(this.type);
        }

        /// <summary>
        /// Only BLUEPRINT has a block kind; CHARACTER_PIECE and NONE give eBlockKind.None.
        /// </summary>
        public static MyData.Data.eBlockKind GetBlockKind(Type hiding_type)
        {
            switch (hiding_type)
            {
                case Type.BLUEPRINT: return MyData.Data.eBlockKind.HidingMaterial;
            }

            return MyData.Data.eBlockKind.None;
        }
        public static string GetId(Type block_type)
        {
            return GetBlockKind(block_type).ToString();
        }
    }
    [Serializable]
    public class FrontInfo : ICloneable
    {
        public enum Type
        {
            NONE = 0,

            ICE = 1,

            LOCKED = 2,

            SPIDER_WEB = 3,
        }
        public Type type;
        public bool material = false;
        public int level = 1;

        public FrontInfo()
        {
        }
        public string id { get {return blockKind.ToString(); } }
        public MyData.Data.eBlockKind blockKind { get { return GetBlockKind(); } }
        public void Init()
        {
            type = Type.NONE;
            level = 1;
            material = false;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public MyData.Data.eBlockKind GetBlockKind()
        {
            return GetBlockKind(this.type);
        }

        /// <summary>
        /// ICE, LOCKED and SPIDER_WEB each map to their own kind, and NONE maps to None.
        /// </summary>
        public static MyData.Data.eBlockKind GetBlockKind(Type front_type)
        {
            switch (front_type)
            {
                case Type.ICE: return MyData.Data.eBlockKind.Ice;
                case Type.LOCKED: return MyData.Data.eBlockKind.Locked;
                case Type.SPIDER_WEB: return MyData.Data.eBlockKind.SpiderWeb;
            }
            return MyData.Data.eBlockKind.None;
        }
        public static string GetId(Type block_type)
        {
            return GetBlockKind(block_type).ToString();
        }
    }
    [Serializable]
    public class SkinInfo : ICloneable
    {
        public enum Type
        {
            NONE = 0,

            HYPNOSIS = 1,

            SKUNK_STUN1 = 2,
            SKUNK_STUN2 = 3,
            /// <summary>
            /// SKUNK_STURN1 is an alias with the same value as SKUNK_STUN1, so the SKUNK_STUN1 case
            /// in GetBlockKind covers it too; a separate case for it would not compile because the
            /// labels would duplicate.
            /// </summary>
            SKUNK_STURN1 = SKUNK_STUN1,
        }
        public Type type;

        public int level = 1;

        public SkinInfo()
        {
        }
        public string id { get {return blockKind.ToString(); } }
        public MyData.Data.eBlockKind blockKind { get { return GetBlockKind(); } }
        public void Init()
        {
            type = Type.NONE;
            level = 1;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public MyData.Data.eBlockKind GetBlockKind()
        {
            return GetBlockKind(this.type);
        }

        public static MyData.Data.eBlockKind GetBlockKind(Type skin_type)
        {
            switch (skin_type)
            {
                case Type.HYPNOSIS: return MyData.Data.eBlockKind.Hypnosis;
                case Type.SKUNK_STUN1: return MyData.Data.eBlockKind.Stun_1;
                case Type.SKUNK_STUN2: return MyData.Data.eBlockKind.Stun_2;
            }

            return MyData.Data.eBlockKind.None;
        }
        public static string GetId(Type block_type)
        {
            return GetBlockKind(block_type).ToString();
        }
    }
    [Serializable]
    public class BossInfo : ICloneable
    {
        public enum Type
        {
            NONE = 0,

            WILD_PIG_LINE = 1,
            WILD_PIG_BOUNCE = 2,

            HEDGEHOG_FRONT = 3,
            HEDGEHOG_DUMMY = 4,

            SKUNK_STUN1 = 5,
            SKUNK_STUN2 = 6,

            KING_SPIDER1 = 7,
            KING_SPIDER2 = 8,

            PHOENIX1 = 9,
            PHOENIX2 = 10,
        }
        public enum Size
        {
            S2X2 = 0,
            S3X3 = 1,
        }
        public Type type;
        public Size size;
        public int subHp;

        public Define.Point benchmarkCoord = new Define.Point();
        public List<Define.Point> groupCoordList = new List<Define.Point>();

        public int createObstockBlockCount = 1;
        public List<MyData.Data.eBlockKind> obstockBlockList = new List<MyData.Data.eBlockKind>();
        public int createObstockBlockCount2 = 1;

        public BossInfo()
        {
            Init();
        }
        /// <summary>
        /// Field initializers run first and supply new lists, which are then filled from boss_info;
        /// every field is taken from the source.
        /// </summary>
        public BossInfo(BossInfo boss_info)
        {
            this.type = boss_info.type;
            this.size = boss_info.size;

            this.benchmarkCoord = boss_info.benchmarkCoord;
            groupCoordList.Clear();
            groupCoordList.AddRange(boss_info.groupCoordList);

            createObstockBlockCount = boss_info.createObstockBlockCount;
            obstockBlockList.Clear();
            obstockBlockList.AddRange(boss_info.obstockBlockList);

            subHp = boss_info.subHp;
            createObstockBlockCount2 = boss_info.createObstockBlockCount2;
        }
        /// <summary>
        /// id comes from the string table in GetId(Type), not from blockKind.
        /// </summary>
        public string id { get { return GetId(); } }
        public MyData.Data.eBlockKind blockKind { get { return GetBlockKind(); } }

        public void Init()
        {
            this.type = Type.NONE;
            size = Size.S2X2;

            benchmarkCoord = new Define.Point(-1, -1);
            groupCoordList.Clear();

            createObstockBlockCount = 1;
            obstockBlockList.Clear();

            subHp = 0;

            createObstockBlockCount2 = 1;
        }
        public bool IsBenchmark()
        {
            return (groupCoordList.Count > 0);
        }

        public object Clone()
        {
            BossInfo t = new BossInfo(this);

            return t;
        }

        string GetId()
        {
            return GetId(this.type);
        }

        /// <summary>
        /// Takes no instance and always returns None, so blockKind is None for every boss.
        /// </summary>
        public static MyData.Data.eBlockKind GetBlockKind()
        {
            MyData.Data.eBlockKind block_kind = MyData.Data.eBlockKind.None;

            return block_kind;
        }
        public static string GetId(Type type_)
        {
            switch (type_)
            {
                case Type.WILD_PIG_LINE: return "WildPigLine";
                case Type.WILD_PIG_BOUNCE: return "WildPigBounce";
                case Type.HEDGEHOG_FRONT: return "HedgehogFront";
                case Type.HEDGEHOG_DUMMY: return "HedgehogDummy";
                case Type.SKUNK_STUN1: return "SkunkStun1";
                case Type.SKUNK_STUN2: return "SkunkStun2";
                case Type.KING_SPIDER1: return "KingSpider1";
                case Type.KING_SPIDER2: return "KingSpider2";
                case Type.PHOENIX1: return "Phoenix1";
                case Type.PHOENIX2: return "Phoenix2";
            }

            // Reached only for NONE or for values outside the enum, which produce the member name
            // or the number as text.
            return type_.ToString();
        }
    }
    [Serializable]
    public class FrontSpiderWebInfo : ICloneable
    {
        public int limitCount;
        public bool enablePriority;

        public List<Define.Point> areaPointList = new List<Define.Point>();

        public FrontSpiderWebInfo()
        {
        }

        public void Init()
        {
            limitCount = 0;
            enablePriority = false;

            areaPointList.Clear();
        }

        /// <summary>
        /// The shallow clone shares areaPointList with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
    [Serializable]
    public class DummyTurretInfo : ICloneable
    {
        public List<Define.Point> areaPointList = new List<Define.Point>();

        public DummyTurretInfo()
        {
        }

        public void Init()
        {
            areaPointList.Clear();
        }

        /// <summary>
        /// The shallow clone shares areaPointList with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
    [Serializable]
    public class StageDisposeInfo : ICloneable
    {
        public CellInfo cellInfo = new CellInfo();
        public BlockInfo blockInfo = new BlockInfo();
        public DummyInfo dummyInfo = new DummyInfo();
        public DeviceInfo deviceInfo = new DeviceInfo();
        public FrontInfo frontInfo = new FrontInfo();
        public HidingInfo hidingInfo = new HidingInfo();
        public BackInfo backInfo = new BackInfo();
        public SkinInfo skinInfo = new SkinInfo();
        public BossInfo bossInfo = new BossInfo();

        public StageDisposeInfo()
        {
        }

        /// <summary>
        /// Resets each member in place instead of replacing it, so the existing member objects are
        /// kept.
        /// </summary>
        public void Init()
        {
            cellInfo.Init();
            blockInfo.Init();
            dummyInfo.Init();
            deviceInfo.Init();
            frontInfo.Init();
            hidingInfo.Init();
            backInfo.Init();
            skinInfo.Init();
            bossInfo.Init();
        }

        public object Clone()
        {
            // Each member is copied through its own Clone, so how deep the copy goes depends on
            // the member: bossInfo gets new lists, while the hidingInfo clone shares its
            // groupCoordList with this instance.
            return new StageDisposeInfo()
            {
                cellInfo = (CellInfo)cellInfo.Clone(),
                blockInfo = (BlockInfo)blockInfo.Clone(),
                dummyInfo = (DummyInfo)dummyInfo.Clone(),
                deviceInfo = (DeviceInfo)deviceInfo.Clone(),
                frontInfo = (FrontInfo)frontInfo.Clone(),
                hidingInfo = (HidingInfo)hidingInfo.Clone(),
                backInfo = (BackInfo)backInfo.Clone(),
                skinInfo = (SkinInfo)skinInfo.Clone(),
                bossInfo = (BossInfo)bossInfo.Clone(),
            };
        }
    }
}
