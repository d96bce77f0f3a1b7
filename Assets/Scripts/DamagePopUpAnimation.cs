/*
 * Animates one damage pop-up. Each frame, the text alpha, uniform scale and height are read from
 * three curves at the seconds elapsed since Awake.
 */
using UnityEngine;

public class DamagePopUpAnimation : MonoBehaviour
{
    [SerializeField] private AnimationCurve opacityCurve;
    [SerializeField] private AnimationCurve scaleCurve;
    [SerializeField] private AnimationCurve heightCurve;

    private TMPro.TextMeshProUGUI tmp;
    private float time;
    private Vector3 origin;

    private void Awake() {
        tmp = transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
        origin = transform.position;
    }

    private void Update()
    {
        // The text stays white, and only its alpha comes from the curve.
        tmp.color = new Color(1, 1, 1, opacityCurve.Evaluate(time));
        transform.localScale = Vector3.one * scaleCurve.Evaluate(time);
        // Height is measured from the position captured in Awake: 1 unit plus the curve value
        // above it.
        transform.position = origin + new Vector3(0, 1 + heightCurve.Evaluate(time), 0);

        time += Time.deltaTime;
    }
}
