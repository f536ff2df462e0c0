/*
 * Checks the game's reusable components and helpers one at a time. Most tests build their own
 * GameObjects inside a Session, advance time with Engine.RunFrames or Session waits, and read back
 * transforms, colours, components and the log. The event-dispatch and conversion tests run without
 * a Session. Row and Shade build the inputs for the list and gradient tests.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Builds a list row under the list object, with a Button to tap and a UILoopItem to hold bound
    /// data.
    /// </summary>
    static GameObject Row(Transform list, string name)
    {
        GameObject row = new GameObject(name);
        row.transform.SetParent(list);
        row.AddComponent<Button>();
        row.AddComponent<UILoopItem>();
        return row;
    }

    [Fact]
    public void LoopListBindsRowsHidesTheRestAndReportsTheTappedRow()
    {
        using (Session s = new Session())
        {
            GameObject list = new GameObject("List");
            UILoopList loop = list.AddComponent<UILoopList>();
            GameObject[] rows = { Row(list.transform, "row0"), Row(list.transform, "row1"), Row(list.transform, "row2") };
            // Assigning the example component wires up the loop list. One frame later each row
            // holds its own index as data and its own GameObject as itemObject.
            list.AddComponent<UILoopListExample>().uiList = loop;
            Engine.RunFrames(1);
            Assert.Equal(1, rows[1].GetComponent<UILoopItem>().GetData());
            Assert.Equal(rows[2], rows[2].GetComponent<UILoopItem>().itemObject);

            // Tapping row1 makes the example log the selected data, 1.
            s.Run("tap row1");
            Assert.Contains("选择的单元数据为:1", s.Output);

            // Two items for three rows: the row past the data is deactivated and the others are
            // rebound, so row1 now holds "b".
            loop.Data(new List<string> { "a", "b" });
            Assert.True(rows[1].activeSelf);
            Assert.False(rows[2].activeSelf);
            Assert.Equal("b", rows[1].GetComponent<UILoopItem>().GetData());
        }
    }

    /// <summary>
    /// Runs a Gradient over four bare vertices and returns their colours in vertex order. The
    /// heights 0, 50, 100 and 25 put the extremes first and a quarter height last, out of order.
    /// </summary>
    static Color32[] Shade(float center)
    {
        GameObject go = new GameObject("Label");
        Gradient gradient = go.AddComponent<Gradient>();
        gradient.topColor = new Color32(200, 100, 0, 255);
        gradient.bottomColor = new Color32(0, 100, 200, 255);
        gradient.center = center;
        VertexHelper vh = new VertexHelper();
        foreach (float y in new[] { 0f, 50f, 100f, 25f })
        {
            vh.AddVert(new UIVertex { position = new Vector3(0, y, 0) });
        }
        gradient.ModifyMesh(vh);
        Color32[] colors = new Color32[vh.currentVertCount];
        for (int i = 0; i < colors.Length; i++)
        {
            UIVertex v = new UIVertex();
            vh.PopulateUIVertex(ref v, i);
            colors[i] = v.color;
        }
        return colors;
    }

    [Fact]
    public void GradientRunsBottomToTopThroughTheMiddleAtCenter()
    {
        using (new Session())
        {
            // At center 0.5 the blend is linear in height between the lowest and highest vertex.
            // So y 0 gets the bottom colour, y 100 the top colour, y 50 red 100 (halfway from 0 to
            // 200) and y 25 red 50.
            Color32[] c = Shade(0.5f);
            Assert.Equal(new Color32(0, 100, 200, 255), c[0]);
            Assert.Equal(new Color32(200, 100, 0, 255), c[2]);
            Assert.Equal(100, c[1].r);
            Assert.Equal(50, c[3].r);

            // At center 0 every vertex takes the bottom colour, and at center 1 every vertex takes
            // the top colour.
            Assert.All(Shade(0f), x => Assert.Equal(new Color32(0, 100, 200, 255), x));
            Assert.All(Shade(1f), x => Assert.Equal(new Color32(200, 100, 0, 255), x));
        }
    }

    [Fact]
    public void ButtonScaleEasesDownWhilePressedAndBackOnRelease()
    {
        using (new Session())
        {
            GameObject go = new GameObject("btn");
            go.AddComponent<Button>();
            go.AddComponent<ButtonScale>();
            // ButtonScale adds two EventTriggers. Raising each event on both of them reaches the
            // handler whichever trigger holds it.
            EventTrigger[] triggers = go.GetComponents<EventTrigger>();
            Assert.Equal(2, triggers.Length);
            foreach (EventTrigger t in triggers)
            {
                t.Raise(EventTriggerType.PointerDown);
            }
            // Fifteen frames ease the scale down to 0.9 while the button is pressed, and fifteen
            // more after release bring it back to 1.
            Engine.RunFrames(15);
            Assert.Equal(0.9f, go.transform.localScale.x, 3);
            foreach (EventTrigger t in triggers)
            {
                t.Raise(EventTriggerType.PointerUp);
            }
            Engine.RunFrames(15);
            Assert.Equal(1f, go.transform.localScale.x, 3);
        }
    }

    [Fact]
    public void EffectsArePlacedColouredMutedLoopedOrDestroyedAndHitEffectsPooled()
    {
        using (Session s = new Session())
        {
            GameObject root = new GameObject("Root");
            GameObject parent = new GameObject("Parent");
            parent.transform.SetParent(root.transform);
            parent.transform.localPosition = new Vector3(1, 0, 0);
            Color red = new Color(1, 0, 0, 1);

            // With a colour, ShowEffect parents the effect to the given object at the given local
            // position and tints the particle start colour.
            GameObject child = EffectMgr.Instance.ShowEffect(PathMgr.pathEffectCutGrass, parent, new Vector3(0, 2, 0), red);
            Assert.Equal(parent.transform, child.transform.parent);
            Assert.Equal(new Vector3(0, 2, 0), child.transform.localPosition);
            Assert.Equal(1f, child.GetComponent<ParticleSystem>().main.startColor.color.r);
            GameObject looping = EffectMgr.Instance.ShowEffect(PathMgr.pathEffectCutGrass, parent, Vector3.zero, red, true);
            // Without a colour, the hit effect goes under the parent's parent, offset by the
            // parent's local position: (1,0,0) plus (0,0,3) gives (1,0,3).
            GameObject sibling = EffectMgr.Instance.ShowEffect(PathMgr.pathEffectHit, parent, new Vector3(0, 0, 3));
            Assert.Equal(root.transform, sibling.transform.parent);
            Assert.Equal(new Vector3(1, 0, 3), sibling.transform.localPosition);
            GameObject local = EffectMgr.Instance.ShowEffectLocal(PathMgr.pathEffectHit, parent, new Vector3(0, 0, 1), true);
            Assert.True(local.GetComponent<ParticleSystem>().loop);
            // Placed at a world position under root. Root's children are now Parent, the sibling
            // and this effect, so this effect is child 2.
            EffectMgr.Instance.ShowEffectAtPos(PathMgr.pathEffectHit, root, new Vector3(5, 5, 5), true);
            Assert.Equal(new Vector3(5, 5, 5), root.transform.GetChild(2).position);
            EffectMgr.Instance.ChangeEffectColor(Color.black, looping);
            Assert.Equal(0f, looping.GetComponent<ParticleSystem>().main.startColor.color.r);

            // After 60 frames the non-looping effects are destroyed and the looping ones stay,
            // which leaves root with only Parent.
            Engine.RunFrames(60);
            Assert.True(child == null);
            Assert.True(sibling == null);
            Assert.False(looping == null);
            Assert.False(local == null);
            Assert.Equal(1, root.transform.childCount);

            // Turning sound off in the settings makes the hit effect's audio start at volume 0.
            s.Run("tap btn_Setting", "tap btn_Sound");
            // ShowEffectOut also places the effect under the parent's parent: (1,0,0) plus (0,1,0)
            // gives (1,1,0).
            GameObject hit = EffectMgr.Instance.ShowEffectOut("EnemyHitEffect", parent, new Vector3(0, 1, 0), red);
            Assert.Equal(new Vector3(1, 1, 0), hit.transform.localPosition);
            Assert.Equal(0f, hit.GetComponent<AudioSource>().volume);
            // When the effect finishes it is not destroyed but deactivated and moved to x 10000.
            // The next request returns that same object, active again.
            Engine.RunFrames(40);
            Assert.False(hit == null);
            Assert.False(hit.activeSelf);
            Assert.Equal(10000f, hit.transform.localPosition.x);
            Assert.Same(hit, EffectMgr.Instance.ShowEffectOut("EnemyHitEffect", parent, Vector3.zero, red));
            Assert.True(hit.activeSelf);

            // A pooled effect destroyed with its level is not handed out again.
            Engine.RunFrames(40);
            // Destroying root destroys the pooled effect with it. The next request must create a
            // new effect, placed under the wall's parent.
            Object.Destroy(root);
            Engine.RunFrames(1);
            GameObject level = new GameObject("Level");
            GameObject wall = new GameObject("Wall");
            wall.transform.SetParent(level.transform);
            GameObject next = EffectMgr.Instance.ShowEffectOut("EnemyHitEffect", wall, Vector3.zero, red);
            Assert.False(next == null);
            Assert.Equal(level.transform, next.transform.parent);
        }
    }

    [Fact]
    public void EventListenerThatRemovesItselfLetsTheNextOneRun()
    {
        EventMgr events = new EventMgr();
        List<string> heard = new List<string>();
        EventMgr.EventCallBack once = null;
        // The first listener removes itself during dispatch, yet the second still runs in that
        // same dispatch. The next dispatch reaches only the second, giving once, next, next.
        once = (id, param) => { heard.Add("once"); events.RemoveEvent(EventName.AdClose, once); };
        events.AddEvent(EventName.AdClose, once);
        events.AddEvent(EventName.AdClose, (id, param) => heard.Add("next"));
        events.DisEvent(EventName.AdClose, null);
        events.DisEvent(EventName.AdClose, null);
        Assert.Equal(new[] { "once", "next", "next" }, heard);
    }

    [Fact]
    public void PaintGrassAndTriggerHelpersDoTheirParts()
    {
        using (Session s = new Session())
        {
            GameObject paint = new GameObject("Paint");
            // The clips string gives the animation a single Paint clip. Init picks a paint sprite
            // for the child renderer and tints it black, and the object is destroyed within 31
            // frames.
            paint.AddComponent<Animation>().clips = "Paint:0.5";
            new GameObject("Image").transform.SetParent(paint.transform);
            paint.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
            paint.AddComponent<EnemyEffect>().Init(Color.black);
            SpriteRenderer image = paint.GetComponentInChildren<SpriteRenderer>();
            Assert.StartsWith("paint0", image.sprite.name);
            Assert.Equal(0f, image.color.r);
            Engine.RunFrames(31);
            Assert.True(paint == null);

            GrassEffect grass = new GameObject("Grass").AddComponent<GrassEffect>();
            grass.Init();
            // GrassEffect issues one instanced draw per frame, so three frames add three draws.
            int draws = Graphics.s_InstancedDraws;
            Engine.RunFrames(3);
            Assert.Equal(draws + 3, Graphics.s_InstancedDraws);

            // A holds a trigger collider and a rigidbody. B's collider starts 3 units away without
            // overlapping, then moves into A and is reported exactly once.
            List<Collider2D> entered = new List<Collider2D>();
            GameObject a = new GameObject("A");
            a.AddComponent<BoxCollider2D>().isTrigger = true;
            a.AddComponent<Rigidbody2D>();
            a.AddComponent<OnTriggerEnter2DEvent>().Init(entered.Add);
            GameObject b = new GameObject("B");
            BoxCollider2D other = b.AddComponent<BoxCollider2D>();
            b.transform.position = new Vector3(3, 0, 0);
            Engine.RunFrames(2);
            Assert.Empty(entered);
            b.transform.position = new Vector3(0.5f, 0.2f, 0);
            Engine.RunFrames(3);
            Assert.Equal(new[] { other }, entered);
        }
    }

    [Fact]
    public void ColourAndNumberHelpersConvert()
    {
        // The invariant culture fixes the decimal point in the number strings below.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // An RGB to HSV to RGB round trip keeps green at 0.4 to three places. Pure red gives H 0,
        // S 1, V 1, and pure blue gives H 2/3, so hue runs from 0 to 1.
        Color c = ColorHsv.HSVToRGB(ColorHsv.RGBToHSV(new Color(0.2f, 0.4f, 0.8f)));
        Assert.Equal(0.4f, c.g, 3);
        ColorHsv hsv = ColorHsv.RGBToHSV(new Color(1, 0, 0));
        Assert.Equal(new[] { 0f, 1f, 1f }, new[] { hsv.H, hsv.S, hsv.V });
        Assert.Equal(2f / 3f, ColorHsv.RGBToHSV(new Color(0, 0, 1)).H, 4);

        // ConvertNum leaves 999 whole and gives one decimal plus a suffix for each factor of 1000:
        // 1500 becomes 1.5K and 2.5e6 becomes 2.5M, on up to BB. 2e18 is past the last suffix and
        // gives an empty string.
        Assert.Equal(new[] { "999", "1.5K", "2.5M", "3.0B", "4.0AA", "5.0BB", "" },
            new[] { Gutil.ConvertNum(999), Gutil.ConvertNum(1500), Gutil.ConvertNum(2.5e6f), Gutil.ConvertNum(3e9f), Gutil.ConvertNum(4e12f), Gutil.ConvertNum(5e15f), Gutil.ConvertNum(2e18f) });
        // FF8000 gives red 1, green 128/255, blue 0 and alpha 1; an empty string gives alpha 0.
        Color orange = Gutil.StringToColor("FF8000");
        Assert.Equal(new[] { 1f, 128 / 255f, 0f, 1f }, new[] { orange.r, orange.g, orange.b, orange.a });
        Assert.Equal(0f, Gutil.StringToColor("").a);
        // Green comes from the second-lowest byte of 0x7F123456, which is 0x34.
        Assert.Equal(0x34 / 255f, Gutil.IntToColor(0x7F123456).g, 5);
        // 10001 gives ">10000", but 10000 itself prints plainly. 5000 and 1000 come out as ">5000"
        // and ">1000", and 999 prints as is.
        Assert.Equal(new[] { ">10000", "10000", ">5000", ">1000", "999" },
            new[] { Gutil.GetRankInfo(10001), Gutil.GetRankInfo(10000), Gutil.GetRankInfo(5000), Gutil.GetRankInfo(1000), Gutil.GetRankInfo(999) });
    }

    [Fact]
    public void GutilSceneHelpersWork()
    {
        using (Session s = new Session())
        {
            Transform camera = Camera.main.transform;
            // A point 10 units straight ahead of the main camera maps to the UI origin; a point 2
            // units to its right maps to an x above 100.
            Vector2 centre = Gutil.ConvertWorldPosToUguiPos(camera.position + camera.rotation * new Vector3(0, 0, 10));
            Assert.Equal(0f, centre.x, 2);
            Assert.Equal(0f, centre.y, 2);
            Assert.True(Gutil.ConvertWorldPosToUguiPos(camera.position + camera.rotation * new Vector3(2, 0, 10)).x > 100);

            GameObject holder = new GameObject("Holder");
            // With index 2 the render object sits at local x 14000. ClearList removes both created
            // children, which are gone after one frame because destruction waits for the end of
            // the frame.
            Assert.Equal(new Vector3(14000, 0, 0), Gutil.CreateCamerRender(holder, 2).transform.localPosition);
            Gutil.CreateCamerRender(holder);
            Gutil.ClearList(holder.transform);
            Engine.RunFrames(1);
            Assert.Equal(0, holder.transform.childCount);

            // A missing sprite returns null and logs its name with "Not Found"; a sprite that
            // exists under Sprite/ loads.
            Assert.Null(Gutil.GetUISprite("nothing"));
            Assert.Null(Gutil.GetUISpriteByPath("Sprite/nothing"));
            Assert.Contains("nothing Not Found!!", s.Output);
            Assert.NotNull(Gutil.GetUISpriteByPath("Sprite/home_page_icon_sound_on"));
            Assert.True(Gutil.IsInternet());
        }
    }

    [Fact]
    public void MusicKeepsTheSameTrackFadesOutAndLoopsSounds()
    {
        using (Session s = new Session())
        {
            MusicMgr music = Singleton.Instance.m_MusicMgr;
            AudioClip track = music.m_AudioSource.clip;
            music.m_AudioSource.volume = 0.1f;
            // Bgm1 is the clip already loaded, so PlayerBgMusic keeps that clip, resets the volume
            // from 0.1 to 0.7 and plays.
            music.PlayerBgMusic(MusicMgr.Bgm1);
            Assert.Same(track, music.m_AudioSource.clip);
            Assert.Equal(0.7f, music.m_AudioSource.volume);
            Assert.True(music.m_AudioSource.isPlaying);

            // One second into the fade the volume is between 0.3 and 0.45. Asking for Bgm1 again
            // brings it back to 0.7 within a second.
            music.PlayerMusicEnd();
            s.Run("wait 1");
            Assert.InRange(music.m_AudioSource.volume, 0.3f, 0.45f);
            music.PlayerBgMusic(MusicMgr.Bgm1);
            s.Run("wait 1");
            Assert.Equal(0.7f, music.m_AudioSource.volume);

            // PlaySound returns its AudioSource set to loop at the given volume; with sound off it
            // returns null instead.
            AudioSource loop = music.PlaySound(MusicMgr.Cut2, true, 0.5f);
            Assert.True(loop.loop && loop.isPlaying);
            Assert.Equal(0.5f, loop.volume);
            Singleton.Instance.m_GameDataMgr.m_SoundOpen = false;
            Assert.Null(music.PlaySound(MusicMgr.Cut2, true));
        }
    }
}
