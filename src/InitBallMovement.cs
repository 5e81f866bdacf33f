/*
 * On enable, pushes each ball toward its first child marker and spins it about z; gizmos draw
 * those directions.
 */
using UnityEngine;
using UnityEngine.Events;
using static UnityEngine.UI.GridLayoutGroup;

public class InitBallMovement : MonoBehaviour
{
    [SerializeField]
    private GameObject[] balls;

    public float moveForce = 10f;
    public float angularVelocity;

    private void OnEnable()
    {
        foreach (var ball in balls)
        {
            Rigidbody rb = ball.GetComponent<Rigidbody>();
            Transform arrow = ball.GetChild(0).transform;
            // Unnormalized, so distance scales the push: a marker 0.5 units away with moveForce 10
            // gives 50.
            Vector3 force = arrow.transform.position - ball.transform.position;
            rb.AddForce(force * moveForce * 10f);
            // The factor is -1 or 1, and it multiplies the field itself, so signs compound across
            // balls.
            angularVelocity *= Random.Range(0, 2) * 2 - 1; // get sign
            rb.angularVelocity = new Vector3(0f, 0f, angularVelocity);
        }
    }
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        foreach (var ball in balls)
        {
            Gizmos.DrawLine(ball.transform.position, ball.GetChild(0).transform.position);
        }
    }
}
