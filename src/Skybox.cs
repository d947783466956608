/*
 * Switches between two backdrop objects: setting type to Nomal activates Nom and deactivates
 * Music, and any other value does the opposite. Start finds the DataManager on the object named
 * "_data" and selects Nomal.
 */
using UnityEngine;

public class Skybox : MonoBehaviour {

    private skyBoxType _type;
    public skyBoxType type
    {
        get { return _type; }
        set
        {
            _type = value;
            if(value.Equals(skyBoxType.Nomal))
            {
                Nom.SetActive(true);
                Music.SetActive(false);
            }
            else
            {
                Nom.SetActive(false);
                Music.SetActive(true);
            }
        }
    }
    public GameObject Nom;
    public GameObject Music;

    DataManager dataManager;
	// Use this for initialization
	void Start () 
    {
        dataManager = GameObject.Find("_data").GetComponent<DataManager>();
        type = skyBoxType.Nomal;
	}
	
}
