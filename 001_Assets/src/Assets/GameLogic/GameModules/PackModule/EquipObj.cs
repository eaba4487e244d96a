/*
 * Represents a piece of equipment held in a pack and builds its tooltip text. Both Initialize
 * overloads run the base initialization first and then fetch the equipment's stat record by BaseID
 * from PackObjManager, so EquipBaseData is only usable after one of them has run. CanEquip maps
 * the record's ocupation group to the ocupation values it allows. GetEquipTips builds an NGUI
 * colour-tagged string from the quality colour, the name, one stat line scaled by Level, the
 * ocupation requirement and the sell price. GetTipText passes it the ocupation value held in
 * WearEquipCell.Job.
 */
using System.Text;
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.EquipModule.View;
using Assets.Core.Helper;

namespace Assets.GameLogic.GameModules.PackModule
{
    public class EquipObj : PackObject
    {
        public Assets.GameLogic.Data.EquipData EquipBaseData { get; set; }
        /// <summary>
        /// Enhancement level; in GetEquipTips each level adds EquipBaseData.levelPlus to the shown
        /// stat.
        /// </summary>
        public byte Level { get; set; }
        public short m_stMosaicItems_arraylen;
        public CProto.MosaicItemObj[] m_stMosaicItems;

        public override void Initialize()
        {
            base.Initialize();
            // Looked up after base.Initialize, with BaseID narrowed to short, so it uses the
            // BaseID the object holds once the base step has finished.
            EquipBaseData = Module<PackObjManager>.Instance.GetEquipData((short)BaseID);
        }

        public override void Initialize(Assets.GameLogic.Data.ItemData data)
        {
            base.Initialize(data);

            // Same lookup as the parameterless overload, done after the base has taken in the item
            // data.
            EquipBaseData = Module<PackObjManager>.Instance.GetEquipData((short)BaseID);
        }

        /// <summary>
        /// Group 0 accepts every ocupation, and groups 1, 2 and 3 accept {1,4,8}, {3,5,6} and
        /// {2,7}. For example, group 2 with ocupation 5 returns true, while group 2 with ocupation
        /// 1 falls through to false. Any other group value also returns false.
        /// </summary>
        public bool CanEquip(int ocupation, bool showReson)
        {
            if (EquipBaseData.ocupation == 0)
                return true;

            if (EquipBaseData.ocupation == 1 &&
                (ocupation == 1 || ocupation == 4 || ocupation == 8))
                return true;

            if (EquipBaseData.ocupation == 2 &&
                (ocupation == 3 || ocupation == 5 || ocupation == 6))
                return true;

            if (EquipBaseData.ocupation == 3 &&
                (ocupation == 2 || ocupation == 7))
                return true;

            // The localized warning appears only on the false path, and only when the caller asks
            // for it. The tooltip passes false so it can colour the text without a popup.
            if (showReson)
                UIMsgCenter.Warning(Localization.GetString("bag_ocuation_notfit"));
            return false;
        }
        
        public string GetEquipTips(int ocupation)
        {
            // The header is the name in its quality colour followed by a '+' mark that
            // DRAVEVANHelper.GetEquipColor builds from Level.
            string pluspoint = string.Format("[{0}]{1}[FEF646]  {2}", NGUITools.EncodeColor(GameDefines.QualityTextColor(this.Data.quality)), this.Data.name, DRAVEVANHelper.GetEquipColor("+", Level));
            // Records 360 and 353 choose the attack label by the viewer's ocupation: {1,2,4,7,8}
            // get tips_attack, {3,5,6} get tips_MATK, and anything else, including 0, gets
            // tips_AttackMATK.
            if (EquipBaseData.ID == 360 && EquipBaseData.attack > 0)
            {
                if (ocupation == 1 || ocupation == 2 || ocupation == 4 || ocupation == 7 || ocupation == 8)
                {
                    // The shown value is the base stat plus levelPlus per level. For example,
                    // attack 100, levelPlus 5 and Level 3 show +115.
                    pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("tips_attack") + "  +" + (EquipBaseData.attack + EquipBaseData.levelPlus * Level);
                }
                else if (ocupation == 3 || ocupation == 5 || ocupation == 6)
                {
                    pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("tips_MATK") + "  +" + (EquipBaseData.attack + EquipBaseData.levelPlus * Level);
                }
                else
                {
                    pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("tips_AttackMATK") + "  +" + (EquipBaseData.attack + EquipBaseData.levelPlus * Level);
                }
            }
            else if (EquipBaseData.ID == 353 && EquipBaseData.attack > 0)
            {
                if (ocupation == 1 || ocupation == 2 || ocupation == 4 || ocupation == 7 || ocupation == 8)
                {
                    pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("tips_attack") + "  +" + (EquipBaseData.attack + EquipBaseData.levelPlus * Level);
                }
                else if (ocupation == 3 || ocupation == 5 || ocupation == 6)
                {
                    pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("tips_MATK") + "  +" + (EquipBaseData.attack + EquipBaseData.levelPlus * Level);
                }
                else
                {
                    pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("tips_AttackMATK") + "  +" + (EquipBaseData.attack + EquipBaseData.levelPlus * Level);
                }
            }
            else if (EquipBaseData.attack > 0)
            {
                pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("tips_attack") + "  +" + (EquipBaseData.attack + EquipBaseData.levelPlus * Level);
            }
            else if (EquipBaseData.skillAttack > 0)
            {
                pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("role_skillAttack") + "  +" + (EquipBaseData.skillAttack + EquipBaseData.levelPlus * Level);
            }
            else if (EquipBaseData.physicalDef > 0)
            {
                pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("role_physicDef") + "  +" + (EquipBaseData.physicalDef + EquipBaseData.levelPlus * Level);
            }
            else if (EquipBaseData.magicDef > 0)
            {
                pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("role_magicDef") + "  +" + (EquipBaseData.magicDef + EquipBaseData.levelPlus * Level);
            }
            else if (EquipBaseData.skillDef > 0)
            {
                pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("role_skillDef") + "  +" + (EquipBaseData.skillDef + EquipBaseData.levelPlus * Level);
            }
            else if (EquipBaseData.actionSpeed > 0)
            {
                pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("role_actionSpeed") + "  +" + (EquipBaseData.actionSpeed + EquipBaseData.levelPlus * Level);
            }
            else if (EquipBaseData.HP > 0)
            {
                pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("role_life") + "  +" + (EquipBaseData.HP + EquipBaseData.levelPlus * Level);
            }
            else if (EquipBaseData.dodge > 0)
            {
                // Dodge and accurate are shown in tenths, with the base term and the level term
                // each divided by 10 separately.
                pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("role_dodge") + "  +" + (EquipBaseData.dodge / 10 + EquipBaseData.levelPlus * Level / 10);
            }
            else if (EquipBaseData.accurate > 0)
            {
                pluspoint = pluspoint + "\n\n[CC6600]" + Localization.GetString("role_accurate") + "  +" + (EquipBaseData.accurate / 10 + EquipBaseData.levelPlus * Level / 10);
            }

            if (EquipBaseData.ocupation > 0) // > ocupation == 0 为所有人可用，不需要显示
            {
                pluspoint = pluspoint + "\n\n[FFFFFF]" + Localization.GetString("tips_ocupation") + "  ";
                if (ocupation == 0) // 0为没有取到ocupation数据
                    pluspoint += "[FFFFFF]";
                else if (CanEquip(ocupation, false)) // 该装备和该玩家职业匹配，显示绿色
                    pluspoint += "[00FF00]";
                else // 不匹配显示红色
                    pluspoint += "[FF0000]";

                // The names listed for each group are the same sets CanEquip accepts, so the green
                // or red colour matches the list.
                if (EquipBaseData.ocupation == 1)
                    pluspoint = pluspoint + Localization.GetString("ocupation_warrior") + " " + Localization.GetString("ocupation_guard") + " " + Localization.GetString("ocupation_valiant");
                else if (EquipBaseData.ocupation == 2)
                    pluspoint = pluspoint + Localization.GetString("ocupation_magician") + " " + Localization.GetString("ocupation_flamen") + " " + Localization.GetString("ocupation_wizard");
                else if (EquipBaseData.ocupation == 3)
                    pluspoint = pluspoint + Localization.GetString("ocupation_gunman") + " " + Localization.GetString("ocupation_assassin");
            }
            // The sell price always comes last and is not multiplied by any stack count.
            pluspoint = pluspoint + "\n\n[FFCC00]" + Localization.GetString("price") + "  " + this.Data.sellPrice;
            return pluspoint;
        }

        public override string GetTipText()
        {
            // If WearEquipCell.Job holds 0, GetEquipTips leaves the ocupation names white instead
            // of green or red.
            return GetEquipTips(WearEquipCell.Job);
        }

    }
}
