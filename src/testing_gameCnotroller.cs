/*
 * Keeps one persistent instance. The first object to wake is stored in instance and survives scene
 * loads. Any later copy destroys its own GameObject.
 */
using UnityEngine;

public class testing_gameCnotroller : MonoBehaviour {

    int level=3;
    public static testing_gameCnotroller instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            print("instance");
        }
        else if (instance != this)
        {
            print("deleted");
            Destroy(gameObject);
            // The return skips DontDestroyOnLoad for the copy being destroyed.
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    public void printThis(string name) {
        // The name is appended with no separator, so "Call by instance" logs as "printThisCall by
        // instance".
        Debug.Log("printThis" + name);
    }
}
