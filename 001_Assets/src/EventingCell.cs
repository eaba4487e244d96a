/*
 * Sets a tower floor cell's icon from the player's tower progress. Clicking a BOX icon claims that
 * floor's award if the bag has room, and clicking a LOCK icon shows a notice.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.EveningModule;
using Assets.GameLogic.GameModules.PackModule;

public class EventingCell : MonoBehaviour {
	private const string BOX="Godtower5";
	private const string LOCK="Godtower2";
	private const string MONSTER="Godtower3";
	private const string GETBOX="Godtower4";
	private const int MAX=50;
	public	UISprite Icon;
	public	UILabel Name;
	private int floorNum;
	private int curfloorNum;
	
	public void ResetCell(EveningInfo info){
		// The parent's name gives the row and this object's name the column, five per row: parent
		// "2" and name "3" give floor 14. TowerState packs 32 floors per int, so floor 14 tests
		// bit 13 of word 0.
		floorNum=floorNumber(int.Parse(gameObject.transform.parent.name), int.Parse(gameObject.name));
		curfloorNum=info.TowerIndex;
		int cell=info.TowerState[(floorNum-1) / 32] & (1 << (floorNum-1) % 32);

		if(floorNum>info.Best){
			Icon.spriteName=LOCK;
		}else{
			Icon.spriteName=MONSTER;
		}

		// Later checks override earlier ones: the current floor and every floor below it show a
		// reward icon chosen by that floor's bit.
		if(floorNum==curfloorNum&&info.MonsterIndex!=-1){
			Icon.spriteName=MONSTER;
		}else if(floorNum==curfloorNum&&info.MonsterIndex==-1){
			if(cell==0){
				Icon.spriteName=GETBOX;
			}else{
				Icon.spriteName=BOX;
			}
		}

		if(floorNum<curfloorNum) {
			if(cell==0){
				Icon.spriteName=GETBOX;
			}else{
				Icon.spriteName=BOX;
			}
		}

	}

	int floorNumber(int floorNumber, int curfloor) {
		int ret=floorNumber*5+curfloor+1;
		return ret;
	}

	void OnClick() {
		if(Icon.spriteName==BOX) {
			if(CheckEmptyCell()) {
				Module <EveningManager>.Instance.SendFightAward(floorNum);
				Icon.spriteName=GETBOX;
			}
		}

		if(Icon.spriteName==LOCK){
		    UIMsgCenter.Notify(Localization.GetString("Evening_Lock"), false);
		}
	}

	bool CheckEmptyCell() {
		PackObjContainer cont=null;
		cont=Module<PackObjManager>.Instance.GetContainer((int)ContainerTypes.BAG, 0, true);
		int i=cont.GetEmptyPos();
		if(i<0) {
			UIMsgCenter.Warning(Localization.GetString("bag_full"));
			return false;
		}
		return true;
	}
}
