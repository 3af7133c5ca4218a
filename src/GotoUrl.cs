using UnityEngine;

public class GotoUrl : MonoBehaviour {
    /// <summary>
    /// Public, so Unity serializes it and shows it in the Inspector.
    /// </summary>
    public string id;

    /// <summary>
    /// Stores the value as given, with no checks, so null is kept.
    /// </summary>
    public void setId(string _id) {
        this.id = _id;
    }
}
