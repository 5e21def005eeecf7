/*
 * Plays the game's effects and character voices, each through one parameterless method that fires
 * its clip once via PlayOneShot on a fixed source. audioS1 takes the general effects except Pong2,
 * which shares audioS2 with all laughs; mad, sad and taunt voices go to audioS3, audioS4 and
 * audioS5. PlayOneShot layers clips, so repeated calls on one source overlap instead of cutting
 * each other off. Renaming a method would break any animation event or SendMessage call that names
 * it.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
    //SFX
    public AudioClip randomButtonSFX;
    public AudioClip pong1SFX;
    public AudioClip pong2SFX;
    public AudioClip bellSFX;
    public AudioClip cardsSFX;
    public AudioClip winningSFX;

    //Billy voices
    public AudioClip billyLaughSFX;
    public AudioClip billyMadSFX;
    public AudioClip billySadSFX;
    public AudioClip billyTauntSFX;

    //Budi voices
    public AudioClip budiLaughSFX;
    public AudioClip budiMadSFX;
    public AudioClip budiSadSFX;
    public AudioClip budiTauntSFX;

    //Li voices
    public AudioClip liLaughSFX;
    public AudioClip liMadSFX;
    public AudioClip liSadSFX;
    public AudioClip liTauntSFX;

    //Alien voices
    public AudioClip alienLaughSFX;
    public AudioClip alienMadSFX;
    public AudioClip alienSadSFX;
    public AudioClip alienTauntSFX;

    //King voices
    public AudioClip kingLaughSFX;
    public AudioClip kingMadSFX;
    public AudioClip kingSadSFX;
    public AudioClip kingTauntSFX;


    /// <summary>
    /// A source's own settings, such as volume or pitch, apply to every clip routed to it, so each
    /// group of sounds can be tuned separately.
    /// </summary>
    public AudioSource audioS1;
    public AudioSource audioS2;
    public AudioSource audioS3;
    public AudioSource audioS4;
    public AudioSource audioS5;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void RandomButtonSFX() {
        audioS1.PlayOneShot(randomButtonSFX);
    }

    void Pong1SFX() {
        audioS1.PlayOneShot(pong1SFX);
    }
    /// <summary>
    /// Unlike Pong1, Pong2 goes to audioS2, so it shares that source's settings with the
    /// characters' laughs.
    /// </summary>
    void Pong2SFX() {
        audioS2.PlayOneShot(pong2SFX);
    }

    void BellSFX() {
        audioS1.PlayOneShot(bellSFX);
    }

    void CardsSFX() {
        audioS1.PlayOneShot(cardsSFX);
    }

    void WinningSFX() {
        audioS1.PlayOneShot(winningSFX);
    }

    //Billy
    void BillyLaughSFX() {
        // Every character uses the same four sources in the same order, so one mood always sounds
        // through one source.
        audioS2.PlayOneShot(billyLaughSFX);
    }   
    void BillyMadSFX() {
        audioS3.PlayOneShot(billyMadSFX);
    }   
    void BillySadSFX() {
        audioS4.PlayOneShot(billySadSFX);
    }  
    void BillyTauntSFX() {
        audioS5.PlayOneShot(billyTauntSFX);
    }

    //Budi
    void BudiLaughSFX() {
        audioS2.PlayOneShot(budiLaughSFX);
    }   
    void BudiMadSFX() {
        audioS3.PlayOneShot(budiMadSFX);
    }   
    void BudiSadSFX() {
        audioS4.PlayOneShot(budiSadSFX);
    }  
    void BudiTauntSFX() {
        audioS5.PlayOneShot(budiTauntSFX);
    }

    //Alien
    void AlienLaughSFX() {
        audioS2.PlayOneShot(alienLaughSFX);
    }   
    void AlienMadSFX() {
        audioS3.PlayOneShot(alienMadSFX);
    }   
    void AlienSadSFX() {
        audioS4.PlayOneShot(alienSadSFX);
    }  
    void AlienTauntSFX() {
        audioS5.PlayOneShot(alienTauntSFX);
    }

    //King
    void KingLaughSFX() {
        audioS2.PlayOneShot(kingLaughSFX);
    }   
    void KingMadSFX() {
        audioS3.PlayOneShot(kingMadSFX);
    }   
    void KingSadSFX() {
        audioS4.PlayOneShot(kingSadSFX);
    }  
    void KingTauntSFX() {
        audioS5.PlayOneShot(kingTauntSFX);
    }

    //Li
    void LiLaughSFX() {
        audioS2.PlayOneShot(liLaughSFX);
    }   
    void LiMadSFX() {
        audioS3.PlayOneShot(liMadSFX);
    }   
    void LiSadSFX() {
        audioS4.PlayOneShot(liSadSFX);
    }  
    void LiTauntSFX() {
        // Adding a voice means one clip field and one method, routed by its mood to keep the
        // source pattern.
        audioS5.PlayOneShot(liTauntSFX);
    }
}
