using UnityEngine;

public class NewBotController : MonoBehaviour
{
    public float attackTime = 3; // время между атаками

    protected const float TURNSPEED = 5; // скорость поворота наседки

    public bool isGold; // особый наседка

    [Header ("stats")]
    public float health = 10; // здоровье наседки

    public float damage = 5; // сила атаки наседки

    public float foodOnDeath = 10; // какое количество еды дает наседка при смерти

    public float healthOnDeath = 3; // сколько ХП дает наседка при смерти

    public int scoreOnDeath = 20;
    protected bool changeRot; // поворот наседки
    protected bool changeStand; // собирается ли наседка встать
    protected bool changeWalkRot; // изменить тип поворота наседки (из присевшего в обычное)

    public float freedomDistance = 20;

    public bool isFly; // определяет летает ли наседка
    public Animation anim; // анимация наседки
    public Animator animator; // аниматор для летающих

    public bool canAttack; // в случае если наседка агрессивная - true, если нет - false
    public bool aggressive; // даёт команду вобщем-то наседки нападать или не надо
    public bool attacking; // атакует ли наседка на данный момент времени
    protected Vector3 startPos; // запоминаем начальную позицию наседки
    protected GameObject pl; // инфа о игроке

    protected float speed; // скорость наседки

    public FallAttackButton button; // "падающая" атака

    [Header ("Звуки Атаки/Урона/Смерти")]
    protected AudioSource sound;// источник аудио (один звук в один момент времени)

    public AudioClip SoundAttack;// звук атаки
    public AudioClip SoundGetHit;// зввук получения урона
    public AudioClip SoundDeath;//звук смерти
    protected float deathAnimTimer;
    protected bool isDead;
    protected Quaternion savedOnDeath;

    public void TakeDamage (float value)// атака по наседке
    {
        if (health > 0)
        {
            health -= value;
            if (health <= 0)
            {
                deathAnimTimer = 8;
                if (isFly)
                {
                    animator.SetTrigger ("Eat");
                }
                else
                {
                    anim.CrossFade ("death");
                }
                StopAllCoroutines ();
                speed = 0;
                isDead = true;
                PlaySound (SoundDeath);
                savedOnDeath = transform.rotation;
                PlayerPrefs.SetInt (name + "Kills", PlayerPrefs.GetInt (name + "Kills") + 1);
                if (isGold)
                {
                    PlayerController.Instance.goldCurrent++;
                }
                else
                {
                    PlayerController.Instance.healthCurrent += healthOnDeath;
                    PlayerController.Instance.foodCurrent += foodOnDeath;
                    GameManager.Instance.playerInfo.xpCurrency += scoreOnDeath;
                }
            }
            else
            {
                PlaySound (SoundGetHit);
            }
        }
    }

    public void PlaySound (AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        sound.volume = 1;
        if (sound.clip == null || sound.clip.name != clip.name)
        {
            sound.clip = clip;
        }
        sound.Play ();
    }

}
