using UnityEngine;

public class SpeedUp : MonoBehaviour
{
    [SerializeField]
    private string targetTagName = "Sphere";

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (!collider.gameObject.CompareTag(targetTagName))
        {
            return;
        }

        // The effect goes to the object that entered.
        var sphere = collider.gameObject.GetComponent<Sphere>();
        sphere.GiveSpeedEffect();

        // remove speed up object
        gameObject.SetActive(false);
    }
}
