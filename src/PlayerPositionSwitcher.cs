/*
 * Places this object at one randomly chosen point from randomPoints on Awake, copying its position
 * and local rotation.
 */
using UnityEngine;

public class PlayerPositionSwitcher : MonoBehaviour {

    public Transform[] randomPoints;


    void Awake() {
        // The integer Random.Range excludes its upper bound, so number is a valid index. The array
        // needs at least one point.
        int number=Random.Range(0,randomPoints.Length);
        transform.position = randomPoints[number].position;
        transform.localEulerAngles=randomPoints[number].localEulerAngles;
    }
	
}
