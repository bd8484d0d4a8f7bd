using UnityEngine;

/// <summary>
/// Holds the effect and flag prefabs shared by game objects.
/// </summary>
public class FxManager : MonoBehaviour
{
    public GameObject prefFxTrample;        // 밟혔을 때
    public GameObject prefFxFirework;       // 폭죽 효과
    public GameObject prefFxSplash;         // 물에 뛰어 들어갔을 때의 물 튀는 효과
    public GameObject prefFxBigSplash;      // 크레바스에 빠졌을 때의 물 튀는 효과
    public GameObject prefFxIceCrack;       // 크레바스에 빠졌을 때 금이 생기는 효과
    public GameObject prefFxRevive;         // 부활 효과
    public GameObject prefFxReviveGround;   // 부활될때의 바닥 마커    
    public GameObject prefBonusZone;        // 보너스 게이지를 채워서 생성된 클릭 가능한 보너스 구역    
    public GameObject prefGoalFlag;         // 목표 깃발

    private static FxManager _instance = null;

    public static FxManager instance
    {
        get
        {
            if(_instance == null)
            {
                // Before Awake has run, this finds the scene's FxManager, with its prefab fields.
                _instance = FindObjectOfType<FxManager>();
            }

            return _instance;
        }
    }

    private void Awake()
    {
        // The most recent instance to wake replaces any earlier one.
        _instance = this;
    }
}
