/*
 * Builds the level-select screens at startup from nums. Each category gets an icon in the scroll
 * row and a hidden panel of level buttons. Levels already completed are highlighted from the
 * PlayerPrefs bitmasks that MainGame writes. The remaining methods switch between the title,
 * category row and level panels, refresh a category's count after a first completion, open
 * external pages and quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Sprite white;
    public Material orangeEntry;
    public GameObject menuPanel, levelPanel, gamePanel, ground, title;
    public GameObject gameEntry, categoryEntry;
    public RectTransform scroll, categories;
    public string[] categoryNames;
    /// <summary>
    /// Game counts per category. Their sum, 14, equals the number of levels MainGame.Load creates.
    /// </summary>
    readonly int[] nums = { 6, 4, 2, 2 };
    /// <summary>
    /// Completed levels per category, shown as count / total.
    /// </summary>
    readonly int[] stars = new int[4];
    void Start()
    {
        Input.multiTouchEnabled = false;
        GetComponent<MainGame>().showWhenPlay.GetComponentInChildren<Image>().preserveAspect = true;
        for (int i = 0; i < nums.Length; ++i)
        {
            // Icons are anchored at scroll's left middle, 700 units apart from x 400: icon 2 sits
            // at x 1800.
            GameObject cIcon = Instantiate(categoryEntry);
            cIcon.transform.SetParent(scroll.transform, false);
            (cIcon.transform as RectTransform).anchorMin = new Vector2(0, .5f);
            (cIcon.transform as RectTransform).anchorMax = new Vector2(0, .5f);
            (cIcon.transform as RectTransform).anchoredPosition = new Vector2(400 + 700 * i, 0);
            // Panels are created in category order, so a panel's child index equals its category
            // id, which InvPlay and RefreshStar rely on.
            GameObject cPanel = new GameObject($"cPanel{i + 1}", typeof(RectTransform));
            cPanel.transform.SetParent(categories, false);
            cIcon.GetComponent<Button>().onClick.AddListener(() => { cPanel.SetActive(true); scroll.gameObject.SetActive(false); });
            int info = PlayerPrefs.GetInt($"c{i}");
            for (int j = 0; j < nums[i]; ++j)
            {
                GameObject b = Instantiate(gameEntry);
                b.transform.SetParent(cPanel.transform, false);
                // Buttons are laid out three per row: x is -500, 0 or 500, and y drops 500 per row
                // from 250. Button 4 sits at (0, -250).
                b.transform.localPosition = new Vector3(500 * (j % 3 - 1), 500 * (.5f - j / 3));
                b.GetComponentInChildren<Text>().text = $"{j + 1}.";
                b.transform.GetChild(1).GetComponent<Image>().preserveAspect = true;
                b.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>($"{i + 1}_{j + 1}");
                // k is a fresh local on each iteration, so every listener loads its own level i *
                // 6 + j.
                int k = i * 6 + j;
                b.GetComponent<Button>().onClick.AddListener(() =>
                {
                    levelPanel.SetActive(false);
                    gamePanel.SetActive(true);
                    Camera.main.GetComponent<MainGame>().Load(k);
                });
                // Bit j of the category's saved mask marks game j as completed.
                if (((info >> j) & 1) == 1)
                {
                    stars[i]++;
                    b.GetComponent<Image>().material = orangeEntry;
                }
            }
            cPanel.SetActive(false);
            cIcon.transform.GetChild(0).GetComponent<Text>().text = $"Category {i + 1}";
            cIcon.transform.GetChild(1).GetComponent<Text>().text = categoryNames[i];
            cIcon.transform.GetChild(2).GetComponent<Text>().text = $"{stars[i]} / {nums[i]}";
        }
    }
    public void Play()
    {
        title.SetActive(false);
        menuPanel.SetActive(false);
        levelPanel.SetActive(true);
    }
    public void InvPlay()
    {
        // From the category row this returns to the title. Otherwise it closes the open category
        // panel and shows the row again.
        if (scroll.gameObject.activeSelf)
        {
            title.SetActive(true);
            menuPanel.SetActive(true);
            levelPanel.SetActive(false);
        }
        else
        {
            for (int i = 0; i < nums.Length; ++i)
                if (categories.GetChild(i).gameObject.activeSelf)
                    categories.GetChild(i).gameObject.SetActive(false);
            scroll.gameObject.SetActive(true);
        }
    }
    public void RefreshStar(int cId, int gId)
    {
        categories.GetChild(cId).GetChild(gId).GetComponent<Image>().material = orangeEntry;
        // Expects the count text to be the icon's third child, and icons to sit under scroll in
        // category order, as Start creates them.
        scroll.transform.GetChild(cId).GetChild(2).GetComponent<Text>().text = $"{++stars[cId]} / {nums[cId]}";
    }
    public void Ad()
    {
        Application.OpenURL("https://store.example/app/100000");
    }
    public void Developer()
    {
        Application.OpenURL("https://store.example/developer/100000");
    }
    public void Quit()
    {
        Application.Quit();
    }
    void Update()
    {
        // Escape quits from any screen.
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }
}
