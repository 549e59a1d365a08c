/*
 * Keeps one static instance per T. The first Awake stores it, and any later object of the same
 * type destroys its own GameObject before Awakened runs, so subclasses put their setup in
 * Awakened.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

    private static T _instance;

    protected Singleton () {}

    public static T Instance {
        get {
            return _instance;
        }
    }

    public void Awake () {
        if (_instance != null) {
            Destroy (this.gameObject);
            return;
        }

        if (!(this is T)) {
            Debug.LogError ("Error type");
        }
        _instance = this.gameObject.GetComponent<T> ();
        Awakened();
    }

    protected virtual void Awakened(){}

}
