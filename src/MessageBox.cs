/*
 * Provides one shared MessageBox component through a lazily resolved static accessor, and clones
 * the assigned prefab when a box is shown.
 */
using UnityEngine;
using System;

public class MessageBox : MonoBehaviour {
    private string title;
    private string content;
    public GameObject msgBoxPrefab;

    private static MessageBox _instance;
    public static MessageBox Instance {
        get {
            // Unity's overloaded bool test treats a destroyed component as missing, so a destroyed
            // instance is looked up again in the scene or recreated.
            if (!_instance) {
                _instance = FindObjectOfType(typeof(MessageBox)) as MessageBox;

                if (!_instance) {
                    var obj = new GameObject("MessageBox");

                    _instance = obj.AddComponent(typeof(MessageBox)) as MessageBox;
                }
            }

            return _instance;
        }
    }

    public void Show(string title, string content, Func<bool> returnTo) {
        GameObject msgBox = Instantiate(msgBoxPrefab);
    }
}
