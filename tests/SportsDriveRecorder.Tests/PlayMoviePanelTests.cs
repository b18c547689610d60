/*
 * Exercises PlayMoviePanel on a card with one trip of three 10 s chapters and a G-sensor event at
 * 25 s. The constructor builds a fresh card, hosts the panel in a shown form and hooks seven panel
 * events to counters in raised. xUnit creates a new instance for each test and calls Dispose
 * afterwards, so every count starts at zero. Each test opens a chapter list, moves Value or plays,
 * then checks chapter index, value clamping, play status and event counts, using Wait to keep
 * messages flowing while playback runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Controls;
using SportsDriveRecorder.Types;
using Xunit;

namespace SportsDriveRecorder.Tests
{
    public class PlayMoviePanelTests : IDisposable
    {
        private static readonly DateTime T0 = new DateTime(2020, 5, 1, 10, 0, 0);

        private readonly Form form = new Form();
        private readonly PlayMoviePanel panel = new PlayMoviePanel();
        /// <summary>
        /// Counts how many times each subscribed event fired, keyed by event name; Count seeds each
        /// key with 0.
        /// </summary>
        private readonly Dictionary<string, int> raised = new Dictionary<string, int>();
        private readonly CardData card;

        /// <summary>10 秒のチャプター 3 つのトリップ、T0+25 秒のイベント 1 件</summary>
        public PlayMoviePanelTests()
        {
            string root = CardBuilder.MakeCard(new[] { T0, T0.AddSeconds(10), T0.AddSeconds(20) }, 10, 1000, 1,
                CardBuilder.Record(T0.AddSeconds(25), (byte)MoveProtectInfo.DetectStatus.GSENSOR));
            this.card = new CardData(Path.Combine(root, "MOVE"));
            this.form.Controls.Add(this.panel);
            this.form.Show();
            Count("IndexChanged", h => this.panel.IndexChanged += h);
            Count("ValueChanged", h => this.panel.ValueChanged += h);
            Count("ChangePlayState", h => this.panel.ChangePlayState += h);
            Count("ValuePlayFirstChanged", h => this.panel.ValuePlayFirstChanged += h);
            Count("PlayMoveNotFound", h => this.panel.PlayMoveNotFound += h);
            Count("PrevTrip", h => this.panel.PrevTrip += h);
            Count("NextTrip", h => this.panel.NextTrip += h);
        }

        public void Dispose()
        {
            this.form.Close();
            this.form.Dispose();
        }

        /// <summary>
        /// The trip's chapter list as the card holds it; Close must leave it intact.
        /// </summary>
        private List<ChapterData> Trip
        {
            get { return this.card.TripList[0].ChapterDataList; }
        }

        private void Count(string name, Action<EventHandler> subscribe)
        {
            this.raised[name] = 0;
            // The lambda captures name, so each handler increments only its own counter.
            subscribe((s, e) => this.raised[name]++);
        }

        /// <summary>
        /// Waits while pumping messages every 20 ms, so the panel's messages, and with them
        /// playback, keep being processed.
        /// </summary>
        private void Wait(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void OpensTripAndEventClip()
        {
            // Opening at chapter index 1 puts Value at 10000 ms, that chapter's start in trip
            // time, with playback stopped.
            this.panel.Open(CommonConst.PlayType.Movie, this.Trip, 1, 0);
            Assert.True(this.panel.IsFilter);
            Assert.Equal(CommonConst.PlayStatus.Stop, this.panel.PlayStatus);
            Assert.Equal(0, this.panel.MinValue);
            Assert.Equal(10000, this.panel.Value);
            Assert.Equal(1, this.panel.CurrentIndex);
            Assert.Same(this.Trip[1], this.panel.CurrentChapterData);
            Assert.Equal(1, this.raised["IndexChanged"]);

            List<ChapterData> list;
            int trip, start, time;
            // Yields the chapter list, trip index, starting chapter and clip start time for the
            // event at 25 s.
            this.card.GetEventChapter(this.card.MoveProtectInfoList[0], out list, out trip, out start, out time);
            this.panel.Open(CommonConst.PlayType.Event, list, start, time);
            // The clip starts 12 s before the event: 25000 - 12000 = 13000 ms, which is 3 s into
            // chapter 1, hence CurrentIndex 1 and CurrentFrame 3.
            Assert.Equal(13000, this.panel.MinValue);
            Assert.Equal(13000, this.panel.Value);
            Assert.Equal(1, this.panel.CurrentIndex);
            Assert.Equal(3, this.panel.CurrentFrame);
            Assert.Equal("2020.05.01 10:00:13", this.panel.ToString());
            // 終端はトリップの終わりで切る
            this.panel.Value = 99999;
            Assert.Equal(30000, this.panel.Value);
            // A value below the clip start is raised to MinValue.
            this.panel.Value = 0;
            Assert.Equal(13000, this.panel.Value);

            // Close empties the panel's list but not the card's, as the Trip count of 3 shows.
            this.panel.Close();
            Assert.False(this.panel.IsFilter);
            Assert.Null(this.panel.CurrentPictureData);
            Assert.Empty(this.panel.ChapterDataList);
            Assert.Equal(3, this.Trip.Count);
            Assert.Equal(CommonConst.DATETIME_LABEL_NODATA, this.panel.ToString());
        }

        [Fact]
        public void ValueAndPlaybackCrossChapters()
        {
            this.panel.Open(CommonConst.PlayType.Movie, this.Trip, 0, 0);
            // 9999 ms is still inside chapter 0, so IndexChanged stays at the single call from
            // Open; 10000 ms is the first value of chapter 1.
            this.panel.Value = 9999;
            Assert.Equal(0, this.panel.CurrentIndex);
            Assert.Equal(1, this.raised["IndexChanged"]);
            this.panel.Value = 10000;
            Assert.Equal(1, this.panel.CurrentIndex);
            Assert.Equal(2, this.raised["IndexChanged"]);
            // ValueChanged counts the Open plus the two assignments.
            Assert.Equal(3, this.raised["ValueChanged"]);

            // 再生でチャプターの終わりを越えると次のチャプター
            this.panel.Value = 19800;
            this.panel.Play();
            Assert.Equal(CommonConst.PlayStatus.Play, this.panel.PlayStatus);
            // 600 ms of playback from 19800 passes the 20000 boundary into chapter 2; the wide
            // range allows for timing jitter.
            this.Wait(600);
            Assert.Equal(2, this.panel.CurrentIndex);
            Assert.InRange(this.panel.Value, 20000, 21000);
            this.panel.Pause();
            Assert.Equal(CommonConst.PlayStatus.Pause, this.panel.PlayStatus);
            int paused = this.panel.Value;
            // While paused, waiting does not move Value.
            this.Wait(300);
            Assert.Equal(paused, this.panel.Value);

            // 範囲の終わりで停止、最初の再生の通知は一度だけ
            this.panel.Value = 29800;
            this.panel.Play();
            this.Wait(600);
            Assert.Equal(CommonConst.PlayStatus.Stop, this.panel.PlayStatus);
            Assert.Equal(30000, this.panel.Value);
            // ChangePlayState fired four times: for the first play, the pause, the second play and
            // the stop at the range end.
            Assert.Equal(4, this.raised["ChangePlayState"]);
            Assert.Equal(1, this.raised["ValuePlayFirstChanged"]);

            // Reopening resets the first-play notice, so the next Play raises it again.
            this.panel.Open(CommonConst.PlayType.Movie, this.Trip, 0, 0);
            this.panel.Play();
            Assert.Equal(2, this.raised["ValuePlayFirstChanged"]);
        }

        [Fact]
        public void PrevNextAndMissingFile()
        {
            this.panel.Open(CommonConst.PlayType.Movie, this.Trip, 0, 0);
            // At the first chapter there is no earlier chapter, so Prev raises PrevTrip instead.
            Priv.Call(this.panel, "btnPrev_Click", null, EventArgs.Empty);
            Assert.Equal(1, this.raised["PrevTrip"]);
            Priv.Call(this.panel, "btnNext_Click", null, EventArgs.Empty);
            Assert.Equal(1, this.panel.CurrentIndex);
            // This click reaches chapter 2; the next one is at the last chapter, so it raises
            // NextTrip and the index stays 2.
            Priv.Call(this.panel, "btnNext_Click", null, EventArgs.Empty);
            Priv.Call(this.panel, "btnNext_Click", null, EventArgs.Empty);
            Assert.Equal(2, this.panel.CurrentIndex);
            Assert.Equal(1, this.raised["NextTrip"]);
            Priv.Call(this.panel, "btnPrev_Click", null, EventArgs.Empty);
            // Prev from chapter 2 moves to the start of chapter 1 at 10000 ms.
            Assert.Equal(10000, this.panel.Value);

            // 読み込み後に消えたファイルへ移動
            File.Delete(this.Trip[2].PathMp4);
            // Seeking into chapter 2 after its file was deleted raises PlayMoveNotFound and drops
            // the filter.
            this.panel.Value = 25000;
            Assert.Equal(1, this.raised["PlayMoveNotFound"]);
            Assert.False(this.panel.IsFilter);

            // 開始チャプターのファイルがない
            File.Delete(this.Trip[0].PathMp4);
            // With the first chapter's file gone, Open raises PlayMoveNotFound again and stays
            // stopped without a filter.
            this.panel.Open(CommonConst.PlayType.Movie, this.Trip, 0, 0);
            Assert.Equal(2, this.raised["PlayMoveNotFound"]);
            Assert.False(this.panel.IsFilter);
            Assert.Equal(CommonConst.PlayStatus.Stop, this.panel.PlayStatus);
        }
    }
}
