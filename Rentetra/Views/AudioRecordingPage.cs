/*
 * Records a voice message of up to five minutes, plays it back, and hands it to a listener as an
 * attachment. A private status (Idle, Recording, Playing) decides what each tap does. Recording
 * and Playback start the audio manager and a one-second timer, StopRecording and StopPlay stop
 * both and return to Idle, and SetImageButton redraws the buttons, logo and title from the status
 * after each change. The timer counts seconds into _duration, which is the recording length or the
 * playback position. Leaving the page stops any activity and deletes the audio unless the done
 * button handed it over.
 */
using System;
using Xamarin.Forms;
using Rentetra.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;
using Rentetra.Dependencies;
using Branenor.Portable.Helper;
using Branenor.Portable.Res;

namespace Rentetra.Views
{
    public class AudioRecordingPage : ClearIOSBackButtonTitlePage
    {
        #region Private Variables
        /// <summary>
        /// Maximum recording length in seconds: 5 * 60 = 300. The timer stops recording when
        /// _duration reaches it, and the title shows it as 300 / 60 = 5 min.
        /// </summary>
        const int AudioMaxDuration = 5 * 60;
        private Label _lblDuration;
        private Label _lblTimeLong;
        private Image _imgLogo;
        private Image _imgPlay;
        private Image _imgRecord;
        private Image _imgDone;
        private IAudioManager _audioManager;
        /// <summary>
        /// Starts as Idle, the enum's zero value; every tap handler and SetImageButton branch on
        /// it.
        /// </summary>
        private RecorderStatus _recorderStatus;
        private IUserDefinedTimer _timer;
        /// <summary>
        /// Set only after the done button has passed an existing recording to OnRecordingCompleted;
        /// OnDisappearing keeps the audio file only when this is true.
        /// </summary>
        private bool _isAddAttachment;
        /// <summary>
        /// Seconds since the current recording or playback started. Recording and Playback reset it
        /// to 0, each timer tick adds one, and StopRecording copies it to the file info as the
        /// recording's duration.
        /// </summary>
        private int _duration;
        /// <summary>
        /// Set while ImgRecord_Tapped acts on a tap and cleared before it returns normally; a tap
        /// that finds it set is ignored.
        /// </summary>
        private bool _isLock;
        #endregion Private Variables
        #region Public Variables
        /// <summary>
        /// Raised by the done button with the recorded file's path, name, extension, size and
        /// bytes; it is not raised when there is no recorded file path.
        /// </summary>
        public event Action<AttachmentModel> OnRecordingCompleted;
        #endregion Public Variables
        #region Private Variables
        private readonly String _textRecording = AppResource.录音中___;
        private readonly String _textPlaying = AppResource.播放中__;
        private readonly String _textTitle = AppResource.录制语音留言;
        private readonly String _textMaxDuration = AppResource.最长时间;
        private readonly object _lockObj = new object();
        #endregion Private Variables
        #region Constructor
        public AudioRecordingPage()
        {
            this.InitPage();
        }

        private void InitPage()
        {
            Title = _textTitle;

            // SetImageButton swaps this image by status: recording0 for Idle, recording1 for
            // Recording, recording3 for Playing.
            _imgLogo = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 200,
                HeightRequest = 200,
                Source = CommonHelper.GetImageSource("recording0.png")
            };

            // Shows elapsed seconds as mm:ss using GetDurationString.
            _lblDuration = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)) + 30,
                TextColor = Color.FromHex("3bb777"),
                Text = "00:00"
            };

            // Empty while recording; after StopRecording it shows the file size.
            _lblTimeLong = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("3bb777"),
                FontSize = 15
            };
            //background
            var left = new BoxView
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("3bb777")
            };

            var center = new BoxView
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("3bb777")
            };

            var right = new BoxView
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("3bb777")
            };

            // Hidden until the first return to Idle, when SetImageButton shows it together with
            // the done button.
            _imgPlay = new Image
            {
                BackgroundColor = Color.FromHex("3bb777"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 45,
                HeightRequest = 45,
                Source = CommonHelper.GetImageSource("play.png"),
                IsVisible = false
            };
            // Each button gets its own tap recognizer; this variable is reused for the next two
            // buttons.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += ImgPlay_Tapped;
            _imgPlay.GestureRecognizers.Add(tapGestureRecognizer);

            _imgRecord = new Image
            {
                BackgroundColor = Color.FromHex("3bb777"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 45,
                HeightRequest = 45,
                Source = CommonHelper.GetImageSource("record.png")
            };
            tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += ImgRecord_Tapped;
            _imgRecord.GestureRecognizers.Add(tapGestureRecognizer);

            _imgDone = new Image
            {
                BackgroundColor = Color.FromHex("3bb777"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 45,
                HeightRequest = 45,
                Source = CommonHelper.GetImageSource("recording_done.png"),
                IsVisible = false
            };
            tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += ImgDone_Tapped;
            _imgDone.GestureRecognizers.Add(tapGestureRecognizer);

            // Star heights 5 : 1.5 : 1 : 2.5 out of 10 give the logo half the height, the duration
            // 15%, the size text 10% and the button row 25%; the three columns are equal.
            Grid grid = new Grid
            {
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = new RowDefinitionCollection{
                    new RowDefinition{Height=new GridLength(5,GridUnitType.Star)},
                    new RowDefinition{Height=new GridLength(1.5,GridUnitType.Star)},
                    new RowDefinition{Height=new GridLength(1,GridUnitType.Star)},
                    new RowDefinition{Height=new GridLength(2.5,GridUnitType.Star)}
                },
                ColumnDefinitions = new ColumnDefinitionCollection{
                    new ColumnDefinition{Width=new GridLength(1,GridUnitType.Star)},
                    new ColumnDefinition{Width=new GridLength(1,GridUnitType.Star)},
                    new ColumnDefinition{Width=new GridLength(1,GridUnitType.Star)}
                }
            };
            // Add(view, left, right, top, bottom) uses exclusive ends, so columns 0 to 3 span all
            // three columns; logo, duration and size text fill rows 0, 1 and 2.
            grid.Children.Add(_imgLogo, 0, 3, 0, 1);
            grid.Children.Add(_lblDuration, 0, 3, 1, 2);
            grid.Children.Add(_lblTimeLong, 0, 3, 2, 3);
            // The three box views colour each cell of the bottom row. They are added before the
            // buttons, so the buttons draw on top of them.
            grid.Children.Add(left, 0, 3);
            grid.Children.Add(center, 1, 3);
            grid.Children.Add(right, 2, 3);
            // Play, record and done sit in columns 0, 1 and 2 of the bottom row.
            grid.Children.Add(_imgPlay, 0, 3);
            grid.Children.Add(_imgRecord, 1, 3);
            grid.Children.Add(_imgDone, 2, 3);
            Content = grid;


            this._audioManager = AudioManager.CreateInstance(false);
            // When playback ends by itself, the page returns to Idle and restores the buttons just
            // as a manual stop does.
            this._audioManager.OnPlayFinished += () =>
            {
                StopPlay();
                SetImageButton();
            };
            // Ticks every 1000 ms while started. Recording and Playback start it; StopRecording
            // and StopPlay stop it.
            this._timer = UserDefinedTimer.GetTimer();
            this._timer.Interval = 1000;
            this._timer.TimerElapsed += Timer_TimerElapsed;
        }

        /// <summary>
        /// _duration is incremented where the timer raises the event. Label updates and the
        /// automatic stop run on the main thread.
        /// </summary>
        private void Timer_TimerElapsed()
        {
            _duration++;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (_recorderStatus == RecorderStatus.Recording)
                {
                    _lblDuration.Text = GetDurationString(_duration);
                    var fileInfo = _audioManager.AudioFileInfo;
                    _lblTimeLong.Text = string.Empty;
                    // At 300 seconds recording stops automatically, just as a second tap on record
                    // would stop it.
                    if (_duration >= AudioMaxDuration)
                    {
                        StopRecording();
                        SetImageButton();
                    }
                }

                if (_recorderStatus == RecorderStatus.Playing)
                {
                    _lblDuration.Text = GetDurationString(_duration);
                }
            });
        }

        /// <summary>
        /// Formats seconds as mm:ss. For example, 45 gives "00:45", and 125 gives 125 / 60 = 2 and
        /// 125 % 60 = 5, so "02:05". Minutes are not capped, so 6000 gives "100:00".
        /// </summary>
        private string GetDurationString(int duration)
        {
            string result;
            if (duration < 60)
            {
                result = "00:" + duration.ToString("00");
            }
            else
            {
                var min = duration / 60;
                var secd = duration % 60;
                result = String.Format("{0}:{1}", min.ToString("00"), secd.ToString("00"));
            }
            return result;
        }

        private void ImgDone_Tapped(object sender, EventArgs e)
        {
            // Taps while recording or playing are ignored.
            if (_recorderStatus != RecorderStatus.Idle)
            {
                return;
            }

            // With no recorded file the page closes without raising the event. _isAddAttachment
            // then stays false, so OnDisappearing deletes the audio.
            if (_audioManager.AudioFileInfo != null && !String.IsNullOrEmpty(_audioManager.AudioFileInfo.FileFullPath))
            {
                if (OnRecordingCompleted != null)
                {
                    OnRecordingCompleted(new AttachmentModel
                    {
                        AbsolutePath = _audioManager.AudioFileInfo.FileFullPath,
                        AttachmentName = _audioManager.AudioFileInfo.FileName,
                        AttachmentExtension = _audioManager.AudioFileInfo.ExtensionName,
                        Size = _audioManager.AudioFileInfo.FileSize,

                        Bytes = _audioManager.AudioFileInfo.Bytes
                    });
                }
                _isAddAttachment = true;
            }
            // Pops without animation and does not await the pop.
            Navigation.PopAsync(false);
        }

        /// <summary>
        /// Toggles playback: in Idle it starts playing the last recording, and while playing it
        /// stops. Taps during recording do nothing. Exceptions are caught and ignored.
        /// </summary>
        private void ImgPlay_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (_recorderStatus == RecorderStatus.Idle)
                {
                    Playback();
                }
                else if (_recorderStatus == RecorderStatus.Playing)
                {
                    StopPlay();
                    SetImageButton();
                }

            }
            catch (Exception)
            {
            }
        }

        private async void ImgRecord_Tapped(object sender, EventArgs e)// recording
        {
            try
            {
                // The microphone permission is queried on every tap, before the lock and status
                // checks, including taps that only stop recording.
                var micPermissionGranted = await PermissionManager.CanAccessMicrophone();

                if (_isLock) return;
                if (_recorderStatus == RecorderStatus.Playing) return;

                _isLock = true;
                if (_recorderStatus == RecorderStatus.Idle)
                {
                    // On iOS, recording needs both the permission and CanRecord. On Android the
                    // message shows only when permission is granted but CanRecord is false. In
                    // every other case Recording is called.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        if (!micPermissionGranted || !_audioManager.CanRecord())
                        {
                            Rentetra.Dependencies.HUD.Instance.Show(AppResource.录音权限被禁止_请在系统设置中开启, false);
                            _isLock = false;
                            return;
                        }
                    }
                    else if (Device.RuntimePlatform == Device.Android)
                    {
                        if (micPermissionGranted && !_audioManager.CanRecord())
                        {
                            Rentetra.Dependencies.HUD.Instance.Show(AppResource.请在设置_应用_权限中开启麦克风权限以正常使用密信的语音附件功能, false);
                            _isLock = false;
                            return;
                        }
                    }
                    Recording();
                }
                else  if(_recorderStatus == RecorderStatus.Recording)
                {
                    StopRecording();
                    SetImageButton();
                }
                _isLock = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// If StartRecord fails, a HUD message is shown and the status, timer and labels stay as
        /// they were.
        /// </summary>
        void Recording()
        {
            //启动录音
            if (!_audioManager.StartRecord())
            {
                Rentetra.Dependencies.HUD.Instance.Show(AppResource.录音失败, false);
                return;
            }


            _duration = 0;
            _lblDuration.Text = GetDurationString(_duration);
            _lblTimeLong.Text = string.Empty;
            _recorderStatus = RecorderStatus.Recording;
            _timer.StartTimer();
            SetImageButton();
        }

        /// <summary>
        /// The timer is stopped first, so no later tick adds to _duration. The final count is
        /// stored on the file info before StopRecord is called. The caller refreshes the buttons.
        /// </summary>
        void StopRecording()
        {
            _timer.StopTimer();
            _recorderStatus = RecorderStatus.Idle;
            _audioManager.AudioFileInfo.Duration = _duration;
            //停止录制
            _audioManager.StopRecord();

            var fileSize = StringFormatHelper.GetFileSize(_audioManager.AudioFileInfo.FileSize);
            _lblTimeLong.Text = AppResource.文件大小 + " (" + fileSize + ")";
        }

        /// <summary>
        /// Plays the file from the last recording. _duration is reset so the label counts the
        /// playback position. If playback fails to start, a HUD message is shown and the page stays
        /// Idle.
        /// </summary>
        void Playback()
        {
            if (!_audioManager.StartPlay(_audioManager.AudioFileInfo.FileFullPath))
            {
                Rentetra.Dependencies.HUD.Instance.Show(AppResource.录音播放失败, false);
                return;
            }


            _duration = 0;
            _lblDuration.Text = GetDurationString(_duration);
            _recorderStatus = RecorderStatus.Playing;
            _timer.StartTimer();
            SetImageButton();
        }

        /// <summary>
        /// Does not refresh the buttons; callers follow it with SetImageButton, except
        /// OnDisappearing.
        /// </summary>
        void StopPlay()
        {
            _timer.StopTimer();
            _recorderStatus = RecorderStatus.Idle;


            _audioManager.StopPlay();
        }

        /// <summary>
        /// Sets button images, visibility, logo and title from the status. For example, during
        /// Recording the play and done buttons are hidden and the record button shows its stop
        /// image.
        /// </summary>
        void SetImageButton()
        {
            if (_recorderStatus == RecorderStatus.Playing)
            {
                _imgPlay.Source = CommonHelper.GetImageSource("play_stop.png");
                _imgRecord.Source = CommonHelper.GetImageSource("record.png");
                _imgLogo.Source = CommonHelper.GetImageSource("recording3.png");
                _imgDone.IsVisible = false;
                Title = _textPlaying;
                return;
            }
            if (_recorderStatus == RecorderStatus.Recording)
            {
                _imgPlay.Source = CommonHelper.GetImageSource("play.png");
                _imgRecord.Source = CommonHelper.GetImageSource("record_stop.png");
                _imgLogo.Source = CommonHelper.GetImageSource("recording1.png");
                _imgPlay.IsVisible = false;
                _imgDone.IsVisible = false;
                // The title shows the recording text, the max-duration text and AudioMaxDuration /
                // 60, which is 5.
                Title = String.Format("{0} ({1} {2}min)", _textRecording, _textMaxDuration, AudioMaxDuration / 60);
                return;
            }
            if (_recorderStatus == RecorderStatus.Idle)
            {
                _imgPlay.Source = CommonHelper.GetImageSource("play.png");
                _imgRecord.Source = CommonHelper.GetImageSource("record.png");
                _imgLogo.Source = CommonHelper.GetImageSource("recording0.png");
                _imgPlay.IsVisible = true;
                _imgDone.IsVisible = true;
                Title = _textTitle;
            }
        }

        /// <summary>
        /// Leaving the page stops any playback or recording first, so the timer and audio manager
        /// do not keep running without a page.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (_recorderStatus == RecorderStatus.Playing)
            {
                StopPlay();
            }
            else if (_recorderStatus == RecorderStatus.Recording)
            {
                StopRecording();
            }

            if (!_isAddAttachment)
            {
                _audioManager.DeleteAudio();
            }
        }
        #endregion Constructor
        /// <summary>
        /// The three states behind every tap handler; Idle is the default.
        /// </summary>
        private enum RecorderStatus
        {
            Idle = 0,
            Recording = 1,
            Playing = 2,
        }
    }
}
