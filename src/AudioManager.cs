/*
 * Keeps one persistent audio object that plays music on sourceBackground and effects on
 * sourceSound. Awake keeps the first instance as Link and destroys duplicates. Because sourceSound
 * holds one clip at a time, starting an effect cuts off any effect still playing. Mute and unmute
 * apply to both sources together.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    //задний фон и звук
    public static AudioManager Link { get; private set; }

    [HeaderAttribute("Audio clip")]
    public AudioClip BackGame;
    public AudioClip BackMenu;
    public AudioClip Eat;
    public AudioClip ButtonClick;
    public AudioClip ShopBuy;
    public AudioClip QuestCompleted;
    public AudioClip[] MonsterAttack;
    public AudioClip[] RandomMonsterSounds;
    public AudioClip Quest;
    public AudioClip EatenByWorm;
    public AudioClip TakeBuff;
    public AudioClip LevelUP;
    public AudioClip MonsterExplode;

    [HeaderAttribute("Audio source")]
    public AudioSource sourceBackground;
    public AudioSource sourceSound;

    private void Awake()
    {
        if(Link) { DestroyImmediate(gameObject); return; }
        Link = this;
        DontDestroyOnLoad(gameObject);
    }

    public void playMenuMusic ()
    {
        // Compares the assigned clip, not playback state. A repeated call leaves the track running
        // without restarting it, and a stopped track with the same clip is not restarted either.
        if (sourceBackground.clip == BackMenu) return;
        sourceBackground.clip = BackMenu;
        sourceBackground.Play();
    }
    public void playGameMusic ()
    {
        if (sourceBackground.clip == BackGame) return;
        sourceBackground.clip = BackGame;
        sourceBackground.Play();
    }
    public void playEatSound ()
    {
        sourceSound.clip = Eat;
        sourceSound.Play();
    }
    public void playButtonClick ()
    {
        sourceSound.clip = ButtonClick;
        sourceSound.Play();
    }

    public void playMonsterAttack()
    {
        // With integer arguments Random.Range excludes the upper bound, so any index from 0 to
        // Length minus 1 can be picked. An empty array makes the index lookup throw.
        sourceSound.clip = MonsterAttack[Random.Range(0, MonsterAttack.Length)];
        sourceSound.Play();
    }
    public void playQuestCompleted ()
    {
        sourceSound.clip = QuestCompleted;
        sourceSound.Play();
    }

    public void playTakeQuestPlatform()
    {
        sourceSound.clip = Quest;
        sourceSound.Play();
    }

    public void playWormKill()
    {
        sourceSound.clip = EatenByWorm;
        sourceSound.Play();
    }

    public void playTakeBuff()
    {
        sourceSound.clip = TakeBuff;
        sourceSound.Play();
    }

    public void playLevelUP()
    {
        sourceSound.clip = LevelUP;
        sourceSound.Play();
    }

    public void playShopBuy()
    {
        sourceSound.clip = ShopBuy;
        sourceSound.Play();
    }

    public void offSound()
    {
        // Muting leaves clips and playback running, so onSound resumes them where they are.
        sourceSound.mute = true;
        sourceBackground.mute = true;
    }

    public void onSound()
    {
        sourceSound.mute = false;
        sourceBackground.mute = false;
    }
}
