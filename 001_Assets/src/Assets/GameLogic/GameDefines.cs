/*
 * Holds shared game constants: enums for directions, months, cost kinds and item kinds, tunable
 * numbers in CSConfig, occupation name keys, and the colors that paint item quality. Both quality
 * color lookups clamp the index into six-entry tables. CSConfig.QualityBGColor only forwards to
 * the outer method.
 */
namespace Assets.GameLogic
{
    public static class GameDefines
    {
        /// <summary>
        /// Center is 0, so Up through Right take the values 1 to 4.
        /// </summary>
        public enum Dir
        {
            Center = 0,
            Up,
            Down,
            Left,
            Right,
        }
        public enum Date
        {
            /// <summary>
            /// Jan starts at 1, so each value equals its month number; for example, Mar is 3.
            /// </summary>
            Jan = 1, Feb, Mar, Apr, May, Jun, Jul, Aug, Sep, Oct, Nov, Dec,
        }
        public enum CostItemType
        {
            ITEM_COST_NONE = 0,
            ITEM_COST_MONEY = 1,
        }

        /// <summary>
        /// The values are set by hand and skip 15 and 16, so ITEM_TYPE_DRUG is 17 and not the next
        /// number in line.
        /// </summary>
        public enum ItemType
        {
            ITEM_TYPE_SP = 1,
            ITEM_TYPE_STEP = 2,
            ITEM_TYPE_TICKET = 3,
            ITEM_TYPE_GOLD = 4,
            ITEM_TYPE_COIN = 5,
            ITEM_TYPE_RISK = 6,
            ITEM_TYPE_EXP = 7,
            ITEM_TYPE_SOUL = 8,
            ITEM_TYPE_SOULCOIN = 9,
            ITEM_TYPE_JULONG_FEAT = 10,
            ITEM_TYPE_DADI_FEAT = 11,
            ITEM_TYPE_FEAT = 12,
            ITEM_TYPE_VIPEXP = 13,
            ITEM_TYPE_DESTINY = 14,
            ITEM_TYPE_DRUG = 17,
        }

        public static class CSConfig
        {
            public static UnityEngine.Color QualityBGColor(int quality)
            {
                return GameDefines.QualityBGColor(quality);
            }

            public static int BaseForgeSuccessRate = 500;
            public static int OneGold = 20000;
            public static int OneMoney = 20;
            public static int HireCatcherCost = 50;
            public static int HireCatcherID = 4;
            public static int reviveItemID = 401;
            public static int TavernCost1 = 20;
            public static int TavernCost2 = 100;
            public static int TavernFreeCount = 5;
            public static int practiceCoin = 5000;
            public static int practiceGold1 = 5;
            public static int practiceGold2 = 20;
            public static int practiceGold3 = 50;
        }

        /// <summary>
        /// Eight string keys at indexes 0 to 7. The array reference is readonly, but its entries
        /// can still be reassigned.
        /// </summary>
        public static readonly string[] OcupationName =
        {
            "ocupation_warrior", "ocupation_gunman", "ocupation_magician", "ocupation_guard",
            "ocupation_flamen", "ocupation_wizard", "ocupation_assassin", "ocupation_valiant"
        };

        private static readonly UnityEngine.Color[] _qualityTextColors =
        {
            new UnityEngine.Color(1f, 1f, 1f), new UnityEngine.Color(0.2f, 0.9f, 0.2f), new UnityEngine.Color(0.2f, 0.6f, 1f),
            new UnityEngine.Color(0.75f, 0.3f, 1f), new UnityEngine.Color(1f, 0.6f, 0f), new UnityEngine.Color(1f, 0.2f, 0.2f)
        };

        private static readonly UnityEngine.Color[] _qualityBGColors =
        {
            new UnityEngine.Color(0.5f, 0.5f, 0.5f), new UnityEngine.Color(0.1f, 0.5f, 0.1f), new UnityEngine.Color(0.1f, 0.3f, 0.6f),
            new UnityEngine.Color(0.4f, 0.15f, 0.6f), new UnityEngine.Color(0.6f, 0.35f, 0f), new UnityEngine.Color(0.6f, 0.1f, 0.1f)
        };

        /// <summary>
        /// Clamps quality into the range 0 to 5, so an out-of-range value never throws. Quality 9
        /// gives the last color (1, 0.2, 0.2), and -1 gives white.
        /// </summary>
        public static UnityEngine.Color QualityTextColor(int quality)
        {
            return _qualityTextColors[UnityEngine.Mathf.Clamp(quality, 0, _qualityTextColors.Length - 1)];
        }

        /// <summary>
        /// Applies the same clamp to the darker background table; for example, quality 2 gives
        /// (0.1, 0.3, 0.6).
        /// </summary>
        public static UnityEngine.Color QualityBGColor(int quality)
        {
            return _qualityBGColors[UnityEngine.Mathf.Clamp(quality, 0, _qualityBGColors.Length - 1)];
        }
    }
}
