using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
public partial class StartTitleLobbyTests
{
    [Fact]
    public void ScratchLobby()
    {
        var sw = System.Diagnostics.Stopwatch.StartNew();
        var lobby = Lobby();
        long t1 = sw.ElapsedMilliseconds;
        var log = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 100; i++) { Engine.Tick(); System.Threading.Thread.Sleep(1);
            var cur = typeof(CSApi).GetField("m_currentRequestInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CSApi.Instance);
            string c = cur == null ? "-" : cur.GetType().GetField("type").GetValue(cur).ToString();
            if (log.Count == 0 || log.Last() != c) log.Add(c); }
        Assert.Fail("build " + t1 + "ms total " + sw.ElapsedMilliseconds + " objs " + UnityEngine.Object.FindObjectsOfType<GameObject>().Length + " panel " + GamePanelManager.Instance.CurrentPanel?.type + " pop " + GamePanelManager.Instance.CurrentPopPanel + " ts " + lobby.TournamentStatus + "\n" + string.Join(",", log) + "\n" + Why());
    }
}
