using UnityEngine;

namespace Assets.GameLogic.GameModules.GameSettingModule
{
    public class GameSettingModule
    {
        public delegate void ChangeEffectHandler(int level);

        public event ChangeEffectHandler ChangeEffectHandlerEvent;

        public int VideoValue { get; set; }

        private GameSettingModule()
        {
            VideoValue = QualitySettings.GetQualityLevel();
        }

        public void FireChangeEffectHandlerEvent(int level)
        {
            if (ChangeEffectHandlerEvent != null)
            {
                ChangeEffectHandlerEvent(level);
            }
        }
    }
}
