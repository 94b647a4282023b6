using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TapsellSDK;

/// <summary>
/// The start: builds the main-menu scene on the engine stand-in, runs frames, prints what the menu shows, then
/// presses the buttons named on the command line in order and prints what each did.
/// Usage: dotnet run --project example [button ...]   (for example: start, settings, support, getdata, help)
/// GAME_SERVER_URL points the game's requests at the server stand-in; PLAYERPREFS_FILE names the saved progress.
/// </summary>
public static class Program
{
    const float Frame = 1f / 30f;

    public static int Main(string[] args)
    {
        Environment.SetEnvironmentVariable("UNITY_QUIET", "1");
        Engine.Reset();
        MenuScene scene = MenuScene.Build();
        Run(60, () => false);
        Show(scene);
        foreach (string button in args)
        {
            if (!scene.buttons.ContainsKey(button) && !scene.toggles.ContainsKey(button))
            {
                Console.WriteLine("no button '" + button + "'; buttons: " + string.Join(", ", scene.buttons.Keys.Concat(scene.toggles.Keys)));
                return 2;
            }
            Console.WriteLine("> press " + button);
            int loads = SceneManager.requested.Count, urls = Application.openedUrls.Count, intents = AndroidJavaObject.log.Count, ads = Tapsell.log.Count;
            if (!scene.Press(button))
            {
                Console.WriteLine("  " + button + " can't be tapped: it is hidden or not interactable");
                continue;
            }
            // Long enough for the menu's own timers (the cinematic's) to end.
            Run((int)((scene.menu.timer_cinematic_first + 1) / Frame), () => SceneManager.requested.Count > loads || Application.quitRequested);
            Engine.RunFrames(5, Frame);
            Show(scene);
            foreach (string s in SceneManager.requested.Skip(loads)) Console.WriteLine("  scene asked to load: " + s + (scene.menu.txtloadingpercent.text != "" ? "  (" + scene.menu.txtloadingpercent.text + ")" : ""));
            foreach (string u in Application.openedUrls.Skip(urls)) Console.WriteLine("  opened address: " + u);
            foreach (string u in AndroidJavaObject.log.Skip(intents).Where(l => l.StartsWith("startActivity"))) Console.WriteLine("  " + u);
            foreach (string a in Tapsell.log.Skip(ads)) Console.WriteLine("  ad service: " + a);
            if (Application.quitRequested) Console.WriteLine("  the game quit");
        }
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>Runs frames, the first two seconds paced to real time, as a phone would, so that server replies land on
    /// the frames they belong to; the rest run at once.</summary>
    static void Run(int frames, Func<bool> done)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            Engine.RunFrames(1, Frame);
            if (i < 60) System.Threading.Thread.Sleep((int)(Frame * 1000));
        }
    }

    static void Show(MenuScene s)
    {
        menu m = s.menu;
        if (!m) { Console.WriteLine("  (the menu scene is unloaded; active scene: " + SceneManager.GetActiveScene().name + ")"); return; }
        Console.WriteLine("  story button: " + m.btn_start.text);
        Console.WriteLine("  toggles: " + string.Join(", ", new[] { m.toggle_bloom, m.toggle_post, m.toggle_super_post, m.toggle_beutify, m.toggle_post_manully,
            m.toggle_post_manully_img, m.toggle_superfast_texture, m.toggle_superfast_light }.Select(t => t.name.Replace("toggle_", "") + "=" + (t.isOn ? "on" : "off"))));
        Console.WriteLine("  quality level: " + QualitySettings.GetQualityLevel() + "  camera effects: " +
            string.Join(", ", s.cam.GetComponents<Behaviour>().Where(b => !(b is Camera)).Select(b => b.GetType().Name + "=" + (b.enabled ? "on" : "off"))));
        Console.WriteLine("  music volume: " + m.snd_main.volume + (m.vid_player.isPlaying ? "  video playing: " + m.vid_player.clip.name : ""));
        Console.WriteLine("  materials: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Renderer>().SelectMany(r => r.sharedMaterials).Select(x => x.name + "=" + x.shader.name)));
        Console.WriteLine("  lights on: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Light>().Select(l => l.name)));
        int page = Array.FindIndex(m.helps, h => h.activeSelf);
        Console.WriteLine("  help: " + (m.panel_help.activeSelf ? "page " + (page + 1) + " of " + m.helps.Length : "closed"));
        foreach (GameObject panel in new[] { m.setting_panel, m.support_panel, m.panel_about, m.panel_video, m.panel_select_mission, s.tapsel.internetnotfound, s.tapsel.updateavaibl_panel, s.tapsel.msgpanel, s.tapsel.msgallpanel, s.news.panel_news })
            if (panel.activeSelf) Console.WriteLine("  open panel: " + panel.name);
        if (m.support_panel.activeSelf) Console.WriteLine("  support: device " + m.inpt_system.text + (m.txt_msg_support.text != "" ? ", message: " + m.txt_msg_support.text : "") + ", get-data button " + (m.btn_get_data.interactable ? "ready" : "waiting"));
        Console.WriteLine("  news badge: " + (s.news.btn_alert_news.activeSelf ? "shown " + s.news.txt_nm_alert.text : "hidden"));
    }
}
