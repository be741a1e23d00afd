/*
 * Popup subclass whose only behavior is reporting POP_BuildingRewardDesc as its UI type.
 */
namespace EveryPang.OutGame {

	public class popBuildingRewardDesc : uOutGamePopUpUIAnimationBase {

		public override eOutGamePopUpUIType GetUIType() {
			return eOutGamePopUpUIType.POP_BuildingRewardDesc;
		}

	}

}
