/*
 * Shows a promotion window for another game, with its text, icon and store address taken from
 * remote settings or built-in defaults. Start hides the window, reads remote values and downloads
 * the icon; each remote update repeats both. Show displays the window only after a stored counter
 * has reached the configured frequency, and the buttons hide it again or open the store address.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class RecommendationMenu : MonoBehaviour
{
    public static RecommendationMenu Link { get; private set; }

    public CanvasGroup CanvasGroup;
    public Text txtText;
    public Image imgIcon;

    private string _WindowText = "Do you like this game? Then you should try our new <color=#2B6A24>Grave Keeper </color>";
    private string _WindowSprite = "https://lh3.googleusercontent.com/xdz2fhrqPVIGI6qMykQIUVZRmR4kqJugkDywyQqSAvgG7NgG7MY7CpdJg5S82tjVV6zG";
    private string _WindowLink = "https://play.google.com/store/apps/details?id=com.example.recommended.game";
    /// <summary>
    /// Number of Show calls that must pass without showing before the window appears.
    /// </summary>
    private int _ShowFreq = 5;
    private Sprite _loadedSprite;

    private void Awake()
    {
        Link = this;
    }

    private void Start()
    {
        Hide();
        HandleRemoteUpdate();
        RemoteSettings.Updated += HandleRemoteUpdate;
        StartCoroutine(LoadSprite());
    }

    IEnumerator LoadSprite()
    {
        // Downloads from the current sprite address, so a remote change of address takes effect on
        // the load started by that update.
        WWW www = new WWW(_WindowSprite);
        yield return www;
        // If the download fails or gives no image, the previous sprite is kept and only the text
        // is applied.
        Texture2D texture = new Texture2D(2, 2);
        // LoadImage resizes the 2x2 placeholder to the image size; when it fails, the unused
        // texture is destroyed.
        if (texture.LoadImage(www.bytes))
        {
            _loadedSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        else
        {
            Destroy(texture);
        }
        www.Dispose();
        ApplyNewData();
    }

    private void OnDestroy()
    {
        RemoteSettings.Updated -= HandleRemoteUpdate;
    }

    void HandleRemoteUpdate()
    {
        _WindowText = RemoteSettings.GetString("Recommendation_Text", _WindowText);
        _WindowSprite = RemoteSettings.GetString("Recommendation_Sprite", _WindowSprite);
        _WindowLink = RemoteSettings.GetString("Recommendation_Link", _WindowLink);
        _ShowFreq = RemoteSettings.GetInt("Recommendation_Freq", _ShowFreq);

        // Remote text marks line breaks as <br>, which are turned into newlines for the Text
        // component.
        if (_WindowText.IndexOf("<br>") != -1)
            _WindowText = _WindowText.Replace("<br>", "\n");

        StartCoroutine(LoadSprite());

    }

    void ApplyNewData()
    {
        txtText.text = _WindowText;
        if (_loadedSprite != null)
            imgIcon.sprite = _loadedSprite;
    }

    public bool Show()
    {
        // With frequency 5 the counter goes from 0 to 5 over five calls, and the sixth call shows
        // the window and resets it to 0.
        if (PlayerPrefs.GetInt("Recommendation_Show") >= _ShowFreq)
        {
            MI_Menu.Link.Store.HideStoreMonster();
            gameObject.transform.SetAsLastSibling();
            gameObject.SetActive(true);
            CanvasGroup.alpha = 1;
            PlayerPrefs.SetInt("Recommendation_Show", 0);
            UnityEngine.Analytics.Analytics.CustomEvent("Showed recommendation");
            return true;
        }

        PlayerPrefs.SetInt("Recommendation_Show", PlayerPrefs.GetInt("Recommendation_Show") + 1);
        return false;
    }

    /// <summary>
    /// Makes the window transparent and moves it behind its siblings without deactivating it, and
    /// brings the store monster back.
    /// </summary>
    private void Hide()
    {
        MI_Menu.Link.Store.ShowStoreMonster();
        CanvasGroup.alpha = 0;
        gameObject.transform.SetAsFirstSibling();
    }

    public void ClickOnCancel()
    {
        Hide();
    }

    public void ClickOnTry()
    {
        UnityEngine.Analytics.Analytics.CustomEvent("Press Try Game");
        Application.OpenURL(_WindowLink);
        ClickOnCancel();
    }
}
