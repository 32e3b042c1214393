/*
 * Effect object that hides itself at Start; on Play it reactivates, restarts its particle system
 * from empty and plays its animation, for whichever of those components is present.
 */
using UnityEngine;

public class Run_Effect : MonoBehaviour
{
    private ParticleSystem particle;

    private Animation animation;

    public float showTime = 1;
    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);

        particle = GetComponent<ParticleSystem>();
        animation = GetComponent<Animation>();
    }

    void Update()
    {
    }

    public void Play()
    {
        gameObject.SetActive(true);

        if (particle != null){
            // Clearing first removes particles left over from an earlier play.
            particle.Clear();
            particle.Play();
        }

        if (animation != null)
        {
            animation.Play();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
