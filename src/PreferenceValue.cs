/*
 * Plain holder of tunable numbers for boss, hero and stage behaviour, with their starting values.
 * The fields are public and mutable, so a change made through PreferenceManager's shared instance
 * is seen by every reader of it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreferenceValue
{
    //Enemy
    public int bossBulletCnt = 0;

    public int bossHP = 100;
    public int bossATK1 = 1;
    public int bossATK2 = 2;
    public int bossATK3 = 3;
    public float bossATKTimer = 2f;
    public float bossBulletSpeed = 2f;


    //Hero
    public int heroHP = 3;
    public int heroATK = 10; //SNOW_ATK
    public float heroATK1 = 1f;
    public float heroATK2 = 2f;
    public float heroATK3 = 3f;

    public int tiltSense = 20;

    // Stage
    public float boss2AttackDelay = 1.88f;
    public float boss2FootStayTime = 3.8f;
    public float broken_iceberg = -1f;
    public float inkStayTime = 3f;
}
