using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Parts;

/// <summary>
/// The intro scene as its scene file holds it: four hidden comic scenes (a captioned canvas group each) with their
/// images, and the press-any-button prompt.
/// </summary>
public static class IntroScene
{
    public static void Build()
    {
        var canvas = Node("IntroCanvas", null, typeof(Canvas), typeof(CanvasGroup));
        var scenes = Enumerable.Range(0, 4).Select(i =>
        {
            var scene = Node("Scene" + i, canvas, typeof(CanvasGroup));
            Label(scene, "Caption").gameObject.AddComponent<CanvasGroup>();
            scene.SetActive(false);
            return scene;
        }).ToArray();
        Image[] Images(int scene, int count) =>
            Enumerable.Range(0, count).Select(i => Add<Image>("Image" + i, scenes[scene])).ToArray();

        canvas.AddComponent<Intro_CS>().Set("_introCanvas", canvas.GetComponent<CanvasGroup>()).Set("_scenes", scenes)
            .Set("_scene0Images", Images(0, 13)).Set("_scene1Images", Images(1, 3)).Set("_scene2Images", Images(2, 1)[0])
            .Set("_scene3Images", Images(3, 1)[0]).Set("_pressAnyButton", Label(canvas, "PressAnyButton"));
    }
}
