/*
 * Spawns an ice bolt from prefIceBolt as a child placed 0.2 units above this platform's origin.
 */
using UnityEngine;

public class IceBergWeapon : IceBerg
{
    public GameObject prefIceBolt;
    public bool readyIceBolt = false;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void MakeIceBolt()
    {
        GameObject make = Instantiate(prefIceBolt);
        make.gameObject.transform.SetParent(gameObject.transform);
        make.gameObject.transform.localPosition = new Vector3(0, 0.2f, 0);
    }
}
