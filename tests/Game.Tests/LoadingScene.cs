/*
 * Builds a loading-scene hierarchy from plain objects: a canvas holding a background image, a
 * progress text and a bottom rect, plus a box spawner with fixed timings over six boxes.
 * LoadingScreen_CS is added last and wired through Set to those parts, so every reference it
 * receives already exists.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading scene as its scene file holds it: the loading screen over a stack of six boxes.
/// </summary>
public static class LoadingScene
{
    public static void Build()
    {
        var canvas = new GameObject("LoadingCanvas", typeof(Canvas));
        var background = new GameObject("Background", typeof(Image));
        background.transform.SetParent(canvas.transform);
        var text = new GameObject("Progress", typeof(TextMeshProUGUI));
        text.transform.SetParent(canvas.transform);
        var bottom = new GameObject("Bottom", typeof(RectTransform));
        bottom.transform.SetParent(canvas.transform);

        var spawner = new GameObject("Boxes").AddComponent<BoxSpawner_CS>()
            .Set("_boxSpawnTime", 0.1f).Set("_boxSpawnTimeReduce", 0.9f).Set("_fallTime", 0.3f)
            .Set("_punchTime", 0.2f).Set("_punch", new Vector3(0f, 0.3f, 0f)).Set("_punchVibro", 5);
        for (int i = 0; i < 6; i++)
        {
            var box = new GameObject("Box" + i, typeof(SpriteRenderer));
            box.transform.SetParent(spawner.transform);
            // The boxes form a grid three wide and two high: column i % 3 and row i / 3, so Box4
            // sits at (1, 1).
            box.transform.position = new Vector3(i % 3, i / 3, 0f);
        }

        canvas.AddComponent<Animator>();
        canvas.AddComponent<LoadingScreen_CS>().Set("_loadingProgress", text.GetComponent<TextMeshProUGUI>())
            .Set("_boxSpawner", spawner).Set("_bottom", (RectTransform)bottom.transform).Set("_background", background.GetComponent<Image>());
    }
}
