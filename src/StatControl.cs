/*
 * Binds one slider to one tunable value. It loads the value from PlayerPrefs or from its default
 * and shows it with its range. On every change it saves the value and copies it into the matching
 * field of PreferenceManager.value. The enum name serves as both the label text and the
 * PlayerPrefs key. Defaults come from a newly constructed PreferenceValue, and PreferenceManager's
 * SetDefault event resets each subscribed control to them.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatControl : MonoBehaviour
{
    /// <summary>
    /// Picks the PreferenceManager field to update and, through its name, the PlayerPrefs key.
    /// </summary>
    public VALUE_TYPE valueType;
    // 값의 최소 / 최고 범위.
    public float minVal;
    public float maxVal;
    public float curVal;

    // 값의 타입 (float형인가 int형인가)
    public bool isFloatValue = false;

    /// <summary>
    /// Set in Start before InitValue, which needs it as the PlayerPrefs key.
    /// </summary>
    private string typeName;

    void Start()
    {
        typeName = valueType.ToString();
        string showValueFormat = isFloatValue ? "0.00" : "0";

        // Subscribes on every Start; OnDestroy takes the control out of the event list.
        PreferenceManager.SetDefault += SetDefault;
        
        // 저장된 데이터가 있으면 가져오고 없으면 기본값으로 사용한다.
        InitValue();

        // 텍스트 객체들 셋팅.
        transform.Find("LabelText").GetComponent<Text>().text = typeName;
        // In integer mode the range labels are rounded to whole numbers, so 2.7 shows as 3, while
        // the values themselves are truncated, so 2.7 becomes 2.
        transform.Find("MinValText").GetComponent<Text>().text = minVal.ToString(showValueFormat);
        transform.Find("MaxValText").GetComponent<Text>().text = maxVal.ToString(showValueFormat);
        transform.Find("ValueText").GetComponent<Text>().text = curVal.ToString(showValueFormat);

        // 슬라이더 범위, 현재 값 셋팅.
        GetComponent<Slider>().minValue = minVal;
        GetComponent<Slider>().maxValue = maxVal;
        // The value is set before the listener is added below, so this first assignment triggers
        // no save.
        GetComponent<Slider>().value = curVal;
        
        GetComponent<Slider>().onValueChanged.AddListener(OnValueChanged);
    }

    void OnDestroy()
    {
        PreferenceManager.SetDefault -= SetDefault;
    }

    public void SetDefault()
    {
        // Integer mode truncates the default; for example, 3.9 becomes 3.
        if (isFloatValue)
        {
            curVal = GetDefaultValue();
        }
        else
        {
            curVal = (int)GetDefaultValue();
        }

        // Setting the slider raises onValueChanged only when the value actually changes. The
        // direct call makes sure the save and the PreferenceManager update still happen when the
        // slider already held the default.
        GetComponent<Slider>().value = curVal;
        OnValueChanged(curVal);
    }

    // 데이터 셋팅.
    private void InitValue()
    {
        // The default is used only when nothing is stored under the key. Int and float values are
        // read with separate getters, so switching isFloatValue changes which stored kind is read.
        if(isFloatValue)
            curVal = PlayerPrefs.GetFloat(typeName, GetDefaultValue());
        else
            curVal = PlayerPrefs.GetInt(typeName, (int)GetDefaultValue());

        // Runs the change path once, so the loaded value is written back and pushed into
        // PreferenceManager.value before any slider event.
        OnValueChanged(curVal);
    }

    // 데이터 변경시 데이터를 저장한다.
    private void SetValue(int val)
    {
        curVal = val;
        // Each change is stored under the enum name, so the next InitValue reads it back.
        PlayerPrefs.SetInt(typeName,val);
    }

    private void SetValue(float val)
    {
        curVal = val;
        PlayerPrefs.SetFloat(typeName,val);
    }

    // 데이터 값 셋팅 및 슬라이더 변경시 호출되는 함수
    public void OnValueChanged(float val)
    {
        // Float mode shows two decimals (1.234 shows as 1.23) but saves the full value. Integer
        // mode casts first, so 4.8 both shows and saves as 4.
        if(isFloatValue)
        {
            transform.Find("ValueText").GetComponent<Text>().text = val.ToString("0.00");
            SetValue(val);
        }
        else
        {
            transform.Find("ValueText").GetComponent<Text>().text = ((int)val).ToString();
            SetValue((int)val);
        }
        
        // Fields that take whole numbers get the truncated value, while the others get the raw
        // float. NONE and unlisted types are only saved to PlayerPrefs.
        switch(valueType)
        {
        case VALUE_TYPE.NONE:
            break;

        // 테스트용 값입니다.
        case VALUE_TYPE.보스_체력:
            PreferenceManager.value.bossHP = (int)val;
            break;
        case VALUE_TYPE.보스_공력력_1:
            PreferenceManager.value.bossATK1 = (int)val;
            break;
        case VALUE_TYPE.보스_공격력_2:
            PreferenceManager.value.bossATK2 = (int)val;
            break;
        case VALUE_TYPE.보스_공격력_3:
            PreferenceManager.value.bossATK3 = (int)val;
            break;
        case VALUE_TYPE.보스_공격_속도:
            PreferenceManager.value.bossATKTimer = val;
            break;
        case VALUE_TYPE.보스_공격_투사체_개수:
            PreferenceManager.value.bossBulletCnt = (int)val;
            break;
        case VALUE_TYPE.보스_공격_투사체_속도:
            PreferenceManager.value.bossBulletSpeed = val;
            break;
        case VALUE_TYPE.플레이어_체력:
            PreferenceManager.value.heroHP = (int)val;
            break;
        case VALUE_TYPE.플레이어_공격력:
            PreferenceManager.value.heroATK = (int)val;
            break;
        case VALUE_TYPE.플레이어_투사체1_공격력_반영배수:
            PreferenceManager.value.heroATK1 = val;
            break;
        case VALUE_TYPE.플레이어_투사체2_공격력_반영배수:
            PreferenceManager.value.heroATK2 = val;
            break;
        case VALUE_TYPE.플레이어_투사체3_공격력_반영배수:
            PreferenceManager.value.heroATK3 = val;
            break;

        case VALUE_TYPE.보스2_공격_딜레이:
            PreferenceManager.value.boss2AttackDelay = val;
            break;

        case VALUE_TYPE.보스2_공격후_잔류시간:
            PreferenceManager.value.boss2FootStayTime = val;
            break;
        case VALUE_TYPE.얼음_깨짐:
            PreferenceManager.value.broken_iceberg = val;
            break;
        case VALUE_TYPE.먹물_유지시간:
            PreferenceManager.value.inkStayTime = val;
            break;
        case VALUE_TYPE.틸트_감도:
            PreferenceManager.value.tiltSense = (int)val;
            break;

        default:
            break;
        }
    }

    // 기본값 가져오기.
    public float GetDefaultValue()
    {
        // The result is zero for NONE and for any type without a case.
        float value = 0f;
        // A newly constructed PreferenceValue supplies the defaults, whatever
        // PreferenceManager.value currently holds.
        PreferenceValue pref = new PreferenceValue();
        switch (valueType)
        {
            case VALUE_TYPE.NONE:
                break;
            
            case VALUE_TYPE.보스_체력:
                value = pref.bossHP;
                break;
            case VALUE_TYPE.보스_공력력_1:
                value = pref.bossATK1;
                break;
            case VALUE_TYPE.보스_공격력_2:
                value = pref.bossATK2;
                break;
            case VALUE_TYPE.보스_공격력_3:
                value = pref.bossATK3;
                break;
            case VALUE_TYPE.보스_공격_속도:
                value = pref.bossATKTimer;
                break;
            case VALUE_TYPE.보스_공격_투사체_개수:
                value = pref.bossBulletCnt;
                break;
            case VALUE_TYPE.보스_공격_투사체_속도:
                value = pref.bossBulletSpeed;
                break;
            case VALUE_TYPE.플레이어_체력:
                value = pref.heroHP;
                break;
            case VALUE_TYPE.플레이어_공격력:
                value = pref.heroATK;
                break;
            case VALUE_TYPE.플레이어_투사체1_공격력_반영배수:
                value = pref.heroATK1;
                break;
            case VALUE_TYPE.플레이어_투사체2_공격력_반영배수:
                value = pref.heroATK2;
                break;
            case VALUE_TYPE.플레이어_투사체3_공격력_반영배수:
                value = pref.heroATK3;
                break;

            case VALUE_TYPE.보스2_공격_딜레이:
                value = pref.boss2AttackDelay;
                break;

            case VALUE_TYPE.보스2_공격후_잔류시간:
                value = pref.boss2FootStayTime;
                break;
                
            case VALUE_TYPE.먹물_유지시간:
                value = pref.inkStayTime;
                break;
            case VALUE_TYPE.얼음_깨짐:
                value = pref.broken_iceberg;
                break;
            case VALUE_TYPE.틸트_감도:
                value = pref.tiltSense;
                break;

            default:
                break;
        }

        return value;
    }
}
