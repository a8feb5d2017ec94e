// Stand-in for the AForge.NET camera classes (AForge.Video and AForge.Video.DirectShow), which the
// package registries here do not serve, on machines that have no camera. It holds only what
// formWebCam calls: the list of video input devices, and a capture device that raises new-frame
// events until it is stopped. Its one camera delivers a generated picture. On Windows the
// AForge.Video.DirectShow package takes its place for a real camera.
using System;
using System.Collections;
using System.Drawing;
using System.Threading;

namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; private set; }
    }
}

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string name, string monikerString)
        {
            Name = name;
            MonikerString = monikerString;
        }

        public string Name { get; private set; }
        public string MonikerString { get; private set; }
    }

    /// <summary>
    /// The devices of a category: one generated camera for video input, none for anything else.
    /// </summary>
    public class FilterInfoCollection : CollectionBase
    {
        public FilterInfoCollection(Guid category)
        {
            if (category == FilterCategory.VideoInputDevice)
                InnerList.Add(new FilterInfo("Generated Camera", "generated-camera"));
        }

        public FilterInfo this[int index]
        {
            get { return (FilterInfo)InnerList[index]; }
        }
    }

    /// <summary>
    /// Raises NewFrame from its own thread about ten times a second, with a 320x240 picture whose
    /// colour moves with each frame, from Start until SignalToStop or Stop.
    /// </summary>
    public class VideoCaptureDevice
    {
        private Thread thread;
        private volatile bool stopRequested;

        public VideoCaptureDevice(string deviceMoniker)
        {
            Source = deviceMoniker;
        }

        public event NewFrameEventHandler NewFrame;

        public string Source { get; private set; }

        public bool IsRunning
        {
            get { return thread != null && thread.IsAlive; }
        }

        public void Start()
        {
            if (IsRunning)
                return;
            stopRequested = false;
            thread = new Thread(run) { IsBackground = true };
            thread.Start();
        }

        public void SignalToStop()
        {
            stopRequested = true;
        }

        public void WaitForStop()
        {
            if (thread != null)
                thread.Join();
        }

        public void Stop()
        {
            SignalToStop();
            WaitForStop();
        }

        private void run()
        {
            for (int n = 0; !stopRequested; n++)
            {
                using (Bitmap frame = new Bitmap(320, 240))
                {
                    using (Graphics gr = Graphics.FromImage(frame))
                    {
                        gr.Clear(Color.FromArgb(n * 5 % 256, 96, 160));
                        gr.FillEllipse(Brushes.White, 110 + n % 40, 60, 100, 120);
                    }
                    NewFrameEventHandler handler = NewFrame;
                    if (handler != null)
                        handler(this, new NewFrameEventArgs(frame));
                }
                Thread.Sleep(100);
            }
        }
    }
}
