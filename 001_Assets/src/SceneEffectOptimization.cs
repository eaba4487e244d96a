/*
 * Ties scene effect optimization to the video-quality level held by the settings module. Each
 * class applies the current VideoValue as soon as it starts and subscribes to
 * ChangeEffectHandlerEvent for later changes. Each class removes its handler again when destroyed,
 * so the module keeps no reference to a dead scene object. MainCityOptimization defines its own
 * OptimizaMethod as three helper calls in a fixed order.
 */
using Assets.Core;
using Assets.GameLogic.GameModules.GameSettingModule;
using UnityEngine;

public class BattleOptimization : SceneOptimization
{
  /// <summary>
  /// Subscribes every time the object is enabled, paired with the removal in OnDisable, so enabling
  /// and disabling repeatedly does not stack handlers.
  /// </summary>
  void OnEnable()
  {
    BeginSwitch();
  }

  /// <summary>
  /// Does nothing if the settings module has no instance; otherwise it subscribes and applies the
  /// current level immediately.
  /// </summary>
  public void BeginSwitch()
  {
    if (Module<GameSettingModule>.Instance != null)
    {
      Module<GameSettingModule>.Instance.ChangeEffectHandlerEvent += OptimizaMethod;
      int nLevel = Module<GameSettingModule>.Instance.VideoValue;
      OptimizaMethod(nLevel);
    }
  }

  void OnDisable()
  {
    if (Module<GameSettingModule>.Instance != null)
    {
      Module<GameSettingModule>.Instance.ChangeEffectHandlerEvent -= OptimizaMethod;
    }
  }

  void OnDestroy()
  {
    if (Module<GameSettingModule>.Instance != null)
    {
      Module<GameSettingModule>.Instance.ChangeEffectHandlerEvent -= OptimizaMethod;
    }
  }
}

public class MainCityOptimization : SceneOptimization
{
  /// <summary>
  /// Unlike BattleOptimization, this subscribes once in Start and assumes the settings module
  /// instance exists.
  /// </summary>
  void Start()
  {
    Module<GameSettingModule>.Instance.ChangeEffectHandlerEvent += this.OptimizaMethod;
    int nLevel = Module<GameSettingModule>.Instance.VideoValue;
    OptimizaMethod(nLevel);
  }

  void OnDestroy()
  {
    if (Module<GameSettingModule>.Instance != null)
    {
      Module<GameSettingModule>.Instance.ChangeEffectHandlerEvent -= this.OptimizaMethod;
    }
  }

  /// <summary>
  /// Applies the level to other objects, then lights, then particles.
  /// </summary>
  public override void OptimizaMethod(int level)
  {
    OptimizaOther(level);
    OptimizaLight(level);
    OptimizaParticle(level);
  }

  private void Update()
  {

  }

}
