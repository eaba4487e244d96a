using Assets.Core;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.PackModule
{
    /// <summary>
    /// A tattoo or a caught soul: an item with a tattoo row and a level.
    /// </summary>
    public class TattooObj : PackObject
    {
        public TattooData ExData { get; private set; }

        public int Level { get; set; }

        public int Attribute
        {
            get { return ExData.attribute; }
        }

        public override void Initialize(ItemData data)
        {
            base.Initialize(data);
            ExData = Module<PackObjManager>.Instance.GetTattooData(data.ID);
        }

        /// <summary>
        /// The attribute value at the current level: level 3 of base 10, 4 per level gives 18.
        /// </summary>
        public int GetAttribValue()
        {
            return ExData.baseValue + ExData.levelValue * (Level - 1);
        }
    }
}
