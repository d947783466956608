// Stands in for the Umeng SDK's UmengManager component (it only hosts the SDK on the phone).
using UnityEngine;

public class UmengManager : MonoBehaviour {
}
