/*
 * When a collider enters this trigger, checks whether its root object's name is in the scene's
 * player list and, if that root has a CharacterContainer, signals that it finished the level.
 */
using System.Linq;
using UnityEngine;

public class LevelFinishTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (MainSceneContainer.Instance.playerNames.Contains(other.transform.root.name))
        {
            var charCtnr = other.transform.root.GetComponent<CharacterContainer>();
            if (charCtnr != null)
            {
                charCtnr.TriggerLevelFinish();
            }
        }
    }
}
