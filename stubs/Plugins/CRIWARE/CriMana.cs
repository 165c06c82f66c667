// Stand-in for CRIWARE Sofdec2 (CriMana.Player, CriManaMovieController): no video here. A prepared
// movie is ready at once and, once started, counts its frames at 30 per second of unscaled game time up to
// 150 frames (5 s), then reports PlayEnd.
using UnityEngine;

namespace CriMana
{
    public partial class FrameInfo
    {
        public int frameNo;
    }

    public partial class MovieInfo
    {
        public uint totalFrames;
    }

    public partial class Player
    {
        public enum Status { Stop, Ready, Playing, PlayEnd, Error }
        public enum SetMode { New, Append }

        const float FramesPerSecond = 30f;
        const uint StandInFrames = 150;

        Status current = Status.Stop;
        float startTime;
        readonly FrameInfo frame = new FrameInfo();
        string file;

        FrameInfo shownFrame;

        public FrameInfo frameInfo { get { Advance(); return shownFrame; } }
        public MovieInfo movieInfo { get; private set; }
        public Status status { get { Advance(); return current; } }

        void Advance()
        {
            if (current != Status.Playing) return;
            frame.frameNo = (int)((Time.unscaledTime - startTime) * FramesPerSecond);
            if (frame.frameNo < movieInfo.totalFrames) return;
            frame.frameNo = (int)movieInfo.totalFrames;
            current = Status.PlayEnd;
        }

        public bool SetFile(CriFsBinder binder, string moviePath, SetMode setMode = SetMode.New)
        {
            // The binder is ignored and no file is opened or checked here, while the real player
            // reads the movie at this path, through the binder when one is given.
            if (setMode == SetMode.New || file == null) file = moviePath;
            return true;
        }

        public void Prepare()
        {
            movieInfo = new MovieInfo { totalFrames = StandInFrames };
            current = Status.Ready;
        }

        public void Start()
        {
            if (movieInfo == null) Prepare();
            startTime = Time.unscaledTime;
            frame.frameNo = 0;
            shownFrame = frame;
            current = Status.Playing;
        }

        public void Stop()
        {
            current = Status.Stop;
        }
    }
}

public partial class CriManaMovieController : MonoBehaviour
{
    CriMana.Player moviePlayer;

    public CriMana.Player player
    {
        get { return moviePlayer ?? (moviePlayer = new CriMana.Player()); }
    }
}
