/*
 * On Start, logs two messages through the static testing_gameCnotroller.instance and two through a
 * separately constructed object, alternating between them.
 */
using UnityEngine;

public class testing2 : MonoBehaviour {

    testing_gameCnotroller ref_testing_gameCnotroller=new testing_gameCnotroller();

    void Start()
    {
        testing_gameCnotroller.instance.printThis("Call by instance");
        ref_testing_gameCnotroller.printThis("call by new instance");

        testing_gameCnotroller.instance.printThis("Call by instance again");
        ref_testing_gameCnotroller.printThis("call by new instance agian");
    }

    void Update()
    {

    }
}
