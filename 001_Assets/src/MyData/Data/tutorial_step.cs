/*
 * Holds one tutorial step row of nineteen columns keyed by tuto_id, Step and StepGroup. Most other
 * columns are integers cast to enums such as eFact, eTutoBTNInfo and eTutoTalkType, while the
 * position and dialogue columns stay strings. Rows are made by the full constructor, or by
 * GetInstance followed by SetData, whose OnSetData reads each column by its name exactly as
 * written.
 */
namespace MyData.Data
{
    public class tutorial_step : ATripleKeyData
    {
        #region Const Data.
        #endregion // Const Data.

#region Life & Setting Related.
        public tutorial_step ()
        {
        }

        /// <summary>
        /// Five parameters share the type eFact, so they can be reordered without a compile error.
        /// Keep them in the column order used in OnSetData.
        /// </summary>
        public tutorial_step (
                    int _tuto_id, 
                    int _ver, 
                    int _Step, 
                    int _StepGroup, 
                    eTutoStepStartScene _StepStartScene, 
                    eTutoStepStartEvent _StepStartEvent, 
                    eFact _Pause, 
                    eFact _ScreenTouchSkip, 
                    eFact _ScenesDimCheck, 
                    eTutoBTNInfo _BTNInfo, 
                    eFact _BTNunactive, 
                    string _BTN_Position, 
                    eFact _BTNGuide, 
                    string _BTNGuid_add_position, 
                    string _arrow_position, 
                    eTutoTalkType _talk_type, 
                    string _dialogue_id, 
                    eTutoNextScenes _NextScenesInfo, 
                    eTutoCloseScenes _closeSceneInfo  )
        {
            tuto_id = _tuto_id;
            ver = _ver;
            Step = _Step;
            StepGroup = _StepGroup;
            StepStartScene = _StepStartScene;
            StepStartEvent = _StepStartEvent;
            Pause = _Pause;
            ScreenTouchSkip = _ScreenTouchSkip;
            ScenesDimCheck = _ScenesDimCheck;
            BTNInfo = _BTNInfo;
            BTNunactive = _BTNunactive;
            BTN_Position = _BTN_Position;
            BTNGuide = _BTNGuide;
            BTNGuid_add_position = _BTNGuid_add_position;
            arrow_position = _arrow_position;
            talk_type = _talk_type;
            dialogue_id = _dialogue_id;
            NextScenesInfo = _NextScenesInfo;
            closeSceneInfo = _closeSceneInfo;
        }
#endregion // Life & Setting Related.

#region Member Variables.
        public int tuto_id { get; private set; }
        public int ver { get; private set; }
        public int Step { get; private set; }
        public int StepGroup { get; private set; }
        public eTutoStepStartScene StepStartScene { get; private set; }
        public eTutoStepStartEvent StepStartEvent { get; private set; }
        public eFact Pause { get; private set; }
        public eFact ScreenTouchSkip { get; private set; }
        public eFact ScenesDimCheck { get; private set; }
        public eTutoBTNInfo BTNInfo { get; private set; }
        public eFact BTNunactive { get; private set; }
        public string BTN_Position { get; private set; }
        public eFact BTNGuide { get; private set; }
        public string BTNGuid_add_position { get; private set; }
        public string arrow_position { get; private set; }
        public eTutoTalkType talk_type { get; private set; }
        public string dialogue_id { get; private set; }
        public eTutoNextScenes NextScenesInfo { get; private set; }
        public eTutoCloseScenes closeSceneInfo { get; private set; }
#endregion // Member Variables.

#region Main.
        protected override void OnSetData(SQLiteQuery _query)
        {
            // The column names mix cases, as in Step, BTNunactive and closeSceneInfo. These
            // strings must stay identical to the table's column names.
            tuto_id = _query.GetInteger ("tuto_id");
            ver = _query.GetInteger ("ver");
            Step = _query.GetInteger ("Step");
            StepGroup = _query.GetInteger ("StepGroup");
            StepStartScene = (eTutoStepStartScene)_query.GetInteger ("StepStartScene");
            StepStartEvent = (eTutoStepStartEvent)_query.GetInteger ("StepStartEvent");
            // Each eFact column is a raw integer cast to the enum, and the cast accepts values
            // that have no named member.
            Pause = (eFact)_query.GetInteger ("Pause");
            ScreenTouchSkip = (eFact)_query.GetInteger ("ScreenTouchSkip");
            ScenesDimCheck = (eFact)_query.GetInteger ("ScenesDimCheck");
            BTNInfo = (eTutoBTNInfo)_query.GetInteger ("BTNInfo");
            BTNunactive = (eFact)_query.GetInteger ("BTNunactive");
            // BTN_Position, BTNGuid_add_position and arrow_position are kept as raw strings with
            // no parsing in this class.
            BTN_Position = _query.GetString ("BTN_Position");
            BTNGuide = (eFact)_query.GetInteger ("BTNGuide");
            BTNGuid_add_position = _query.GetString ("BTNGuid_add_position");
            arrow_position = _query.GetString ("arrow_position");
            talk_type = (eTutoTalkType)_query.GetInteger ("talk_type");
            dialogue_id = _query.GetString ("dialogue_id");
            NextScenesInfo = (eTutoNextScenes)_query.GetInteger ("NextScenesInfo");
            closeSceneInfo = (eTutoCloseScenes)_query.GetInteger ("closeSceneInfo");
        }
#endregion // Main.

#region Utility.
        /// <summary>
        /// Returns an empty row, typed as AData, for the SetData path.
        /// </summary>
        public static AData GetInstance ()
        {
            return new tutorial_step ();
        }

        /// <summary>
        /// The keys are tuto_id, Step and StepGroup in that order. All three are ints, so each key
        /// getter reports System.Int32.
        /// </summary>
        public override System.Type GetKey1Type ()
        {
            return tuto_id.GetType ();
        }

        public override System.Type GetKey2Type ()
        {
            return Step.GetType ();
        }

        public override System.Type GetKey3Type ()
        {
            return StepGroup.GetType ();
        }
#endregion // Utility.
    }
}
