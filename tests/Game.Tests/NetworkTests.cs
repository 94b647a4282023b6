/*
 * Runs the menu's network jobs against a real HTTP server started as a child process, checking
 * both what the menu shows and the requests the server logs. Serve launches the server on a free
 * loopback port, collects its stdout lines into served and sets GAME_SERVER_URL once the server
 * says it is listening. Offline instead points that variable at a port nobody listens on. Wait
 * pumps frames with short sleeps so that replies can arrive in real time. Several tests start
 * offline and later call Serve on the same port, so the game's later requests reach the new server
 * without rebuilding the scene.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TapsellSDK;
using UnityEngine;
using Xunit;

/// <summary>
/// Main menu network jobs M7 to M12, through the menu scene as the start builds it, with the server stand-in
/// (stubs/GameServer) running as its own process on a free loopback port and GAME_SERVER_URL pointing at it.
/// "Offline" points GAME_SERVER_URL at a closed port, so every request is refused at once.
/// </summary>
public class NetworkTests : Scene
{
    /// <summary>
    /// One server per test; Dispose kills its whole process tree.
    /// </summary>
    Process server;
    readonly List<string> served = new List<string>();

    public override void Dispose()
    {
        if (server != null)
        {
            // Kill can throw InvalidOperationException for a process that has already exited. That
            // case is ignored so that Dispose still reaches base.Dispose.
            try { server.Kill(true); server.WaitForExit(5000); } catch (InvalidOperationException) { }
            server.Dispose();
        }
        base.Dispose();
    }

    static int FreePort()
    {
        // Binding port 0 lets the operating system pick a free port. The listener is stopped right
        // away so the server can bind the same port.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static int Offline()
    {
        int port = FreePort();
        // Nothing listens here, so connections are refused. The port is returned so that a later
        // Serve(port) can bring a server up at the same address the game already uses.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
        return port;
    }

    void Serve(params string[] options) => Serve(FreePort(), options);

    /// <summary>Starts `dotnet GameServer.dll --port N options`, waits for its "listening" line and points the game at it.</summary>
    void Serve(int port, params string[] options)
    {
        // DOTNET_HOST_PATH, when set, names the dotnet host to run; otherwise plain "dotnet" is
        // used. Output is redirected so the listening line can be read.
        ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        // ArgumentList passes each option as its own argument, so values with spaces or asterisks
        // arrive unsplit.
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
        info.ArgumentList.Add("--port");
        info.ArgumentList.Add(port.ToString());
        foreach (string o in options) info.ArgumentList.Add(o);
        ManualResetEventSlim listening = new ManualResetEventSlim();
        server = new Process { StartInfo = info };
        server.OutputDataReceived += (o, e) =>
        {
            // Null Data marks the end of the output stream.
            if (e.Data == null) return;
            // This handler runs on another thread while the test reads served, so both sides lock
            // it.
            lock (served) served.Add(e.Data);
            if (e.Data.StartsWith("listening on")) listening.Set();
        };
        server.Start();
        server.BeginOutputReadLine();
        // stderr is read as well so that its pipe keeps draining.
        server.BeginErrorReadLine();
        // The URL is set only after the listening line, so the game never aims at a port before
        // the server holds it.
        Assert.True(listening.Wait(TimeSpan.FromSeconds(30)), "the server stand-in did not start");
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
    }

    /// <summary>The server's log lines ("GET /file?stuff=X&amp;... -> 200 answer") for requests with that stuff.</summary>
    string[] Served(string stuff)
    {
        // Requiring "&" or a space after the name stops a name such as "isee" from matching a
        // longer name that begins with it.
        lock (served) return served.Where(l => l.Contains("?stuff=" + stuff + "&") || l.Contains("?stuff=" + stuff + " ")).ToArray();
    }

    /// <summary>Runs frames while the real requests travel, until the condition holds or the real seconds run out.</summary>
    static bool Wait(Func<bool> done, float seconds = 15)
    {
        // Times real seconds, not game time. done is checked once more after the loop, so the
        // result reflects the final state.
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < seconds) { Frames(1); Thread.Sleep(5); }
        return done();
    }

    [Fact]
    public void M7_menu_start_uploads_progress_and_a_known_device_then_sends_its_update()
    {
        Serve();
        PlayerPrefs.SetInt("lvl_loading", 5);
        PlayerPrefs.SetInt("lvl_2_magazine", 1);
        MenuScene s = MenuScene.Build();
        Frames(1);
        // The upload carries crt_string's progress plus lastlvl 5 from lvl_loading. The first
        // launch creates the user; after Relaunch, chkuser answers load_data for the known device,
        // and the same data goes out as update_data.
        string upload = "&data=" + s.menu.crt_string() + "&lastlvl=5";
        Assert.True(Wait(() => Served("chkuser").Any(l => l.Contains(upload) && l.EndsWith("-> 200 user_created"))));

        Relaunch();
        MenuScene.Build();
        Assert.True(Wait(() => Served("update_data").Any(l => l.Contains(upload) && l.EndsWith("-> 200 update"))));
        Assert.EndsWith("-> 200 load_data", Served("chkuser")[1]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void M7_upload_retries_while_the_server_is_down_until_it_answers()
    {
        int port = Offline();
        MenuScene.Build();
        // Half a second of refused requests passes before the server comes up on the same port, so
        // a later user_created shows that the upload was tried again.
        Wait(() => false, 0.5f);
        Serve(port);
        Assert.True(Wait(() => Served("chkuser").Any(l => l.EndsWith("user_created"))));
    }

    [Fact]
    public void M8_get_data_restores_the_server_progress_after_a_reinstall()
    {
        Serve();
        PlayerPrefs.SetInt("lvl_loading", 7);
        MenuScene.Build();
        // The first launch uploads chapter 7. Deleting the prefs file acts as a reinstall, so
        // lvl_loading reads 0 until getdata pulls it back, with the button disabled while the
        // request runs.
        Assert.True(Wait(() => Served("chkuser").Length == 1));

        Relaunch();
        File.Delete(prefsFile);
        MenuScene s = MenuScene.Build();
        Frames(1);
        Assert.Equal(0, PlayerPrefs.GetInt("lvl_loading"));
        s.Press("support");
        s.Press("getdata");
        Assert.False(s.menu.btn_get_data.interactable);
        Assert.True(Wait(() => s.menu.btn_get_data.interactable));
        Assert.Equal("اطلاعات دریافت شد", s.menu.txt_msg_support.text);
        Assert.Equal(7, PlayerPrefs.GetInt("lvl_loading"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void M8_no_save_and_a_down_server_show_their_messages_and_the_button_comes_back()
    {
        int port = Offline();
        MenuScene s = MenuScene.Build();
        Frames(1);
        s.Press("support");
        s.Press("getdata");
        // Offline, the message first says connecting and then shows the error once the request is
        // refused. With the server up but no saved user, it reports that there is no data, and
        // lvl_loading stays 0.
        Assert.Equal("در حال اتصال به سرور", s.menu.txt_msg_support.text);
        Assert.True(Wait(() => s.menu.btn_get_data.interactable));
        Assert.Equal("خطا در برقرای اتصال به سرور", s.menu.txt_msg_support.text);

        Serve(port);
        s.Press("getdata");
        Assert.False(s.menu.btn_get_data.interactable);
        Assert.True(Wait(() => s.menu.btn_get_data.interactable));
        Assert.Equal("اطلاعاتی برای شما وجود ندارد", s.menu.txt_msg_support.text);
        Assert.Equal(0, PlayerPrefs.GetInt("lvl_loading"));
    }

    [Fact]
    public void M9_a_newer_announcement_shows_badge_and_text_and_opening_it_stores_its_id()
    {
        // --news takes four '*'-separated fields: id, text, link or nolink, and a last field. Id 3
        // is above the stored nmnewsalert, so the badge shows "1"; opening news clears it and
        // stores 3.
        Serve("--news", "3*A new chapter is out*nolink*other.app");
        MenuScene s = MenuScene.Build();
        Assert.True(Wait(() => s.news.btn_alert_news.activeSelf));
        Assert.Equal("1", s.news.txt_nm_alert.text);
        Assert.Equal("A new chapter is out", s.news.txt.text);
        Assert.False(s.news.btn_link.activeSelf);

        s.Press("news");
        Assert.True(s.news.panel_news.activeSelf);
        Assert.Equal("", s.news.txt_nm_alert.text);
        Assert.Equal(3, PlayerPrefs.GetInt("nmnewsalert"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void M9_a_read_announcement_shows_no_number_and_its_web_link_opens()
    {
        Serve("--news", "3*Read me*https://example.org/news*other.app");
        // With nmnewsalert already 3, the badge text stays empty but the button still shows. A
        // real URL shows the link button, and pressing it opens exactly that URL.
        PlayerPrefs.SetInt("nmnewsalert", 3);
        MenuScene s = MenuScene.Build();
        Assert.True(Wait(() => s.news.btn_alert_news.activeSelf));
        Assert.Equal("", s.news.txt_nm_alert.text);
        Assert.True(s.news.btn_link.activeSelf);
        s.Press("news");
        s.Press("news_link");
        Assert.Equal(new[] { "https://example.org/news" }, Application.openedUrls);
    }

    [Fact]
    public void M10_telegram_and_instagram_start_their_app_intents_and_the_website_opens()
    {
        Serve("--news", "1*Follow us*nolink*other.app");
        MenuScene s = MenuScene.Build();
        Assert.True(Wait(() => s.news.btn_alert_news.activeSelf));
        // Only startActivity lines after this count are compared. Support and news each send one
        // intent per app with its package, while website goes through Application.openedUrls
        // instead.
        int before = AndroidJavaObject.log.Count;
        s.Press("support");
        s.Press("telegram");
        s.Press("instagram");
        s.Press("support_back");
        s.Press("news");
        s.Press("news_telegram");
        s.Press("news_instagram");
        s.Press("website");
        const string view = "startActivity action=android.intent.action.VIEW data=";
        Assert.Equal(new[]
        {
            view + "https://telegram.me/support_contact package=org.telegram.messenger",
            view + "https://www.instagram.com/studio_page package=com.instagram.android",
            view + "https://telegram.me/example_channel package=org.telegram.messenger",
            view + "https://www.instagram.com/example_page package=com.instagram.android",
        }, AndroidJavaObject.log.Skip(before).Where(l => l.StartsWith("startActivity")));
        Assert.Equal(new[] { "http://www.gamehub.example" }, Application.openedUrls);
    }

    [Fact]
    public void M11_offline_shows_no_internet_then_online_shows_the_update_and_the_waiting_message()
    {
        int port = Offline();
        MenuScene s = MenuScene.Build();
        // Refused connections show internetnotfound and no update panel. Once a server runs on
        // that port with version 2.0 and the numbered broadcast "5*...", the notice clears, the
        // update and message panels show, and 5 is stored in mylastcodemsg.
        Assert.True(Wait(() => s.tapsel.internetnotfound.activeSelf));
        Assert.False(s.tapsel.updateavaibl_panel.activeSelf);

        Serve(port, "--version", "2.0", "--msg", "5*Servers restart tonight");
        Assert.True(Wait(() => !s.tapsel.internetnotfound.activeSelf && s.tapsel.updateavaibl_panel.activeSelf
            && s.tapsel.msgallpanel.activeSelf));
        Assert.Equal(5, PlayerPrefs.GetInt("mylastcodemsg"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void M11_a_personal_message_is_reported_seen_and_a_current_version_or_read_broadcast_shows_nothing()
    {
        // Version 1.0 counts as current. A message without a number is personal (pmsg), and
        // pressing isee closes it and sends an isee request.
        Serve("--version", "1.0", "--msg", "Thanks for playing");
        MenuScene s = MenuScene.Build();
        Assert.True(Wait(() => s.tapsel.msgallpanel.activeSelf && s.tapsel.pmsg));
        s.Press("isee");
        Assert.False(s.tapsel.msgallpanel.activeSelf);
        Assert.True(Wait(() => Served("isee").Any(l => l.EndsWith("ok"))));

        Relaunch();
        s = MenuScene.Build();
        // On relaunch exactly one haveallmsg request goes out, and after a further half second
        // neither panel has appeared.
        Assert.True(Wait(() => Served("haveallmsg").Length == 1));
        Wait(() => false, 0.5f);
        Assert.False(s.tapsel.msgallpanel.activeSelf);
        Assert.False(s.tapsel.updateavaibl_panel.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void M12_rewarded_video_gets_an_ad_and_the_fourth_addview_shows_the_interstitial()
    {
        Serve();
        MenuScene s = MenuScene.Build();
        // The test waits for adready before pressing. The video button stays disabled until the ad
        // flow finishes, and a showAd for the rewarded zone is logged.
        Assert.True(Wait(() => s.tapsel.adready));
        int before = Tapsell.log.Count;
        s.Press("video_ad");
        Assert.False(s.tapsel.btn_addtikwithvideo.interactable);
        Assert.True(Wait(() => s.tapsel.btn_addtikwithvideo.interactable));
        Assert.Contains(Tapsell.log.Skip(before), l => l.StartsWith("showAd YOUR_TAPSELL_REWARDED_ZONE_ID"));

        before = Tapsell.log.Count;
        // addview shows the interstitial only on the fourth press; the first three log no showAd.
        for (int i = 0; i < 3; i++) s.Press("addview");
        Assert.DoesNotContain(Tapsell.log.Skip(before), l => l.StartsWith("showAd"));
        s.Press("addview");
        Assert.Contains(Tapsell.log.Skip(before), l => l.StartsWith("showAd YOUR_TAPSELL_INTERSTITIAL_ZONE_ID"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void M12_offline_the_video_button_comes_back_without_an_ad()
    {
        // Offline, the video button comes back without any requestAd appearing in the Tapsell log.
        Offline();
        MenuScene s = MenuScene.Build();
        Frames(1);
        int before = Tapsell.log.Count;
        s.Press("video_ad");
        Assert.False(s.tapsel.btn_addtikwithvideo.interactable);
        Assert.True(Wait(() => s.tapsel.btn_addtikwithvideo.interactable));
        Assert.DoesNotContain(Tapsell.log.Skip(before), l => l.StartsWith("requestAd"));
    }
}
