/*
 * Draws each brake zone in the editor as a translucent red box the size of its BoxCollider.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zones Container")]
public class RCC_AIBrakeZonesContainer : MonoBehaviour {

    // All Brake Zones Within This Container.
    public List<Transform> brakeZones = new List<Transform>();

    private void OnDrawGizmos()
    {

        for (int i = 0; i < brakeZones.Count; i++)
        {

            // The matrix makes the cube follow the zone's position, rotation and scale, so drawing
            // at the origin places it correctly; each zone needs a BoxCollider.
            Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
            Gizmos.color = new Color(1f, 0f, 0f, .25f);
            Vector3 bounds = brakeZones[i].GetComponent<BoxCollider>().size;
            Gizmos.DrawCube(Vector3.zero, bounds);

        }
       
    }

}
