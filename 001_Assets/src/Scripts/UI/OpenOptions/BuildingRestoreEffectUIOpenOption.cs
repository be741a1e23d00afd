/*
 * Options handed to the restore effect sub UI: its building, effect type and end callback.
 */
namespace EveryPang.OutGame
{
	public class BuildingRestoreEffectUIOpenOption : OutGameUIOptionBase
	{
		public MapStageInfo stageObj_;
		public uRestorableMapBuilding building_;
		public System.Action onEffectEnd_;
		public MapBuildingRestoreEffectType effectType_;
	}
}
