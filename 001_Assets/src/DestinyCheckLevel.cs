/*
 * Each frame while its object is active, parks it off screen at (-5000,-5000) until the master
 * player's Version attribute reaches 50. Once it does, the object moves beside the role transform
 * at height 96 and this component disables itself.
 */
using UnityEngine;

using CProto;

using NGUI_ScrollingList;

using Assets.Core;
using Assets.Core.Network;
using Assets.CustomLib.Component;

using Assets.CustomLib.UI;

using Assets.GameLogic;
using Assets.GameLogic.GameModules.MailModule;
using Assets.CustomLib.Module;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.ItemModule;



public class DestinyCheckLevel : MonoBehaviour {
	public Transform role;
	private readonly int MaxLevel =50;
	void Update () {
		if(this.gameObject.activeSelf)
		{
			if((uint)Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.Version)<MaxLevel)
			{
				this.gameObject.transform.localPosition = new Vector3(-5000,-5000,0);
			}
			else if((uint)Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.Version)>=MaxLevel)
			{
				this.gameObject.transform.localPosition = new Vector3(role.localPosition.x,96f,0);
				// Disabling the component stops Update, so the final position is set once and
				// never checked again.
				this.gameObject.GetComponent<DestinyCheckLevel>().enabled = false;
			}
		}
	}
}
