using UnityEngine;

public class BassLife : MonoBehaviour
{
    [SerializeField]
    private Damageable bassDamagable;
    // Start is called before the first frame update
    void Start()
    {
        bassDamagable = GetComponent<Damageable>();
    }

    // Update is called once per frame
    void Update()
    {
        // Removal is checked every frame, so the fish is cleared on the first frame after its
        // health runs out.
        if (!bassDamagable.IsAlive) { bassDamagable.RemoveGameObjectOnDeath(); }
    }
}
