/*
 * Holds the recommendation table and answers text lookups for the current player. Awake sets the
 * static instance and loads the table. GetRecomData reads an attribute of the master player, uses
 * it as the row key and returns the field that matches the requested RecommendType.
 */
using UnityEngine;
using IndexedDictionary = System.Collections.Generic.Dictionary<int, MirutilitySample.DataCenter.StaticData.TableVO>;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using Assets.Core;
using Assets.GameLogic.GameModules.ToggleModule;
using Assets.GameLogic.GameModules.CharacterModule;

public class RecommendManager : MonoBehaviour
{
    #region field ==================================================

    private DataManager<RecomData> _RecomDataMgr = new DataManager<RecomData>();

    public static RecommendManager Instance;
    #endregion =====================================================

    public DataManager<RecomData> RecomDataMgr
    {
        get
        {
            return _RecomDataMgr;
        }
    }

    void Awake()
    {
        Instance = this;
        _RecomDataMgr.Load("Data/RecomData");
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //推荐识界相关
    public enum RecommendType
    {
        Practice,
        Forge,
        Tattoo,
        Formation,
        Star,
        Boss,
    }

    /// <summary>
    /// Returns an empty string when no row exists for the key, and also for RecommendType.Boss,
    /// which maps to no field. For example, asking for Forge returns the forge text of the row for
    /// the player's current key value.
    /// </summary>
    public string GetRecomData(RecommendType type)
    {
        Player player = Module<CharacterManager>.Instance.MasterPlayer();
        // The attribute read under CProto.CONSTANT.Version becomes the key: it is cast to int here
        // and then to short for the table lookup.
        int currentLv = (int)player.GetAttribute(CProto.CONSTANT.Version);
        string result = string.Empty;

        RecomData _tmpData = _RecomDataMgr.GetData((short)currentLv) as RecomData;
        if (_tmpData == null)
        {
            return result;
        }

        switch (type)
        {
            case RecommendType.Tattoo:
                result = _tmpData.tattoo;       
                break;
            case RecommendType.Star:
                result = _tmpData.star;     
                break;
            case RecommendType.Formation:
                result = _tmpData.formation;     
                break;
            case RecommendType.Boss:
                
                break;
            case RecommendType.Practice:
                result = _tmpData.practice;     
                break;
            case RecommendType.Forge:
                result = _tmpData.forge;     
                break;
        }

        return result;
    }
}
