// Stand-in for the car of the third-party Realistic Car Controller asset, which is not in this
// repository. FirstTrack.IsOut and CheckPoint only find it and read where it is; the example moves it.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
}
