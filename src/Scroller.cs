/*
 * Scrolls left at speed, jumping right by travel whenever local x falls below point, so it loops.
 */
using UnityEngine;

public class Scroller : MonoBehaviour {

    public float speed;
    public float point;
    public float travel;

    void Update () {

        transform.Translate(Vector3.left * speed * Time.deltaTime);

        if (transform.localPosition.x < point) {
            transform.localPosition += Vector3.right * travel;
        }

    }

}
