/*
 * Converts one or more model files, named on the command line or picked in an open-file dialog,
 * into .x files and shows the progress in a small window. Main loads the settings and shows the
 * form modally. Its Load handler sizes the progress bar and starts a background thread running
 * Convert_Thread. That thread attaches handlers to the model classes' static load events, then
 * loads and converts each file in turn, reaching the controls only through delegates that run on
 * the UI thread and are waited on. The form and the thread share m_closing: the close box sets it,
 * the loop and the handlers see it and stop, and the thread's finally block closes the form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;

namespace P3DtoX
{
    /// <summary>
    /// Serves both as the program's entry point and as its progress window; one instance handles
    /// one batch of paths.
    /// </summary>
    public class ConvertForm : System.Windows.Forms.Form {
        #region メンバ
        private System.Windows.Forms.ProgressBar PB_Conv;
        private System.Windows.Forms.Label LB_Msg;

        /// <summary>
        /// Files to convert, in the order they are processed; the progress bar's maximum is eight
        /// times this count.
        /// </summary>
        private string[]                              m_paths      = null;
        /// <summary>
        /// Settings read in Main; its ConvertConfig is passed to each conversion.
        /// </summary>
        private sellarel.P3DtoXConfig.Configuration      m_config     = null;
        /// <summary>
        /// These three delegates are created at the start of the worker thread and run on the UI
        /// thread; PB_Conv_PerformStep_OnThread does nothing while its delegate is still null.
        /// </summary>
        private LabelSetTextDelegate                  m_LB_Msg_SetText = null;
        private ProgressBarPerformStepDelegate        m_PB_Conv_PerformStep = null;
        private FormGetCreatedDelegate                m_ConvertForm_GetCreated = null;
        /// <summary>
        /// Progress steps taken for the current file; reset to zero before each load so the rest of
        /// the file's eight steps can be filled in afterwards.
        /// </summary>
        private int                                   m_stepCount  = 0;
        /// <summary>
        /// Set by the first close request and by the worker before it closes the form; once true,
        /// ConvertForm_GetCreated reports false and ConvertForm_Closing lets the close through.
        /// </summary>
        private bool                                  m_closing    = false;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        #region 初期化と破棄
        public ConvertForm(string[] p3dPaths, sellarel.P3DtoXConfig.Configuration config) {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            m_paths        = p3dPaths;
            m_config       = config;
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the minimum and maximum sizes share a height of 76, so the window can
        /// be resized only in width, between 200 and 800.
        /// </summary>
        private void InitializeComponent() {
            this.PB_Conv = new System.Windows.Forms.ProgressBar();
            this.LB_Msg  = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // PB_Conv
            // 
            this.PB_Conv.Anchor   = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.PB_Conv.Location = new System.Drawing.Point(8, 28);
            this.PB_Conv.Name     = "PB_Conv";
            this.PB_Conv.Size     = new System.Drawing.Size(368, 20);
            this.PB_Conv.Step     = 1;
            this.PB_Conv.TabIndex = 0;
            // 
            // LB_Msg
            // 
            this.LB_Msg.Anchor   = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LB_Msg.Location = new System.Drawing.Point(8, 8);
            this.LB_Msg.Name     = "LB_Msg";
            this.LB_Msg.Size     = new System.Drawing.Size(376, 12);
            this.LB_Msg.TabIndex = 1;
            this.LB_Msg.Text     = "待機中";
            // 
            // ConvertForm
            // 
            this.AutoScaleBaseSize  = new System.Drawing.Size(5, 12);
            this.ClientSize         = new System.Drawing.Size(392, 53);
            this.Controls.Add(this.LB_Msg);
            this.Controls.Add(this.PB_Conv);
            this.FormBorderStyle    = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Load              += new System.EventHandler(this.ConvertForm_Load);
            this.Closing           += new System.ComponentModel.CancelEventHandler(this.ConvertForm_Closing);
            this.MaximizeBox        = false;
            this.MaximumSize        = new System.Drawing.Size(800, 76);
            this.MinimumSize        = new System.Drawing.Size(200, 76);
            this.Name               = "ConvertForm";
            this.StartPosition      = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "P3DtoX";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        public static void Main(string[] args) {
            // パスが指定されていなければ、選択させる
            string[] paths = args;
            // With no arguments the user picks the files; cancelling the dialog ends the program
            // without opening the form.
            if (paths.Length <= 0) {
                using (OpenFileDialog ofd = new OpenFileDialog()) {
                    ofd.Title           = "HuManMDLファイルを選択（複数選択可能）";
                    ofd.Filter          = "HuManMDLファイル (*.p3d)|*.p3d|すべてのファイル (*.*)|*.*";
                    ofd.FilterIndex     = 1;
                    ofd.DefaultExt      = "p3d";
                    ofd.Multiselect     = true;
                    if (ofd.ShowDialog() == DialogResult.OK) {
                        paths = ofd.FileNames;
                    } else {
                        return;
                    }
                }
            }

            // コンフィグを読み込む
            sellarel.P3DtoXConfig.Configuration config = sellarel.P3DtoXConfig.Configuration.FromFileIfValid(ConfigPath);

            // 変換開始
            using (ConvertForm form = new ConvertForm(paths, config)) {
                // ShowDialog blocks until the worker thread closes the form, so the using block
                // disposes it only after the batch has ended.
                form.ShowDialog();
            }
        }

        /// <summary>
        /// このアプリケーションの設定ファイルのパスを取得する
        /// </summary>
        public static string ConfigPath {
            get {
                FileInfo info = new FileInfo(Application.ExecutablePath);
                // The settings file sits beside the executable under a fixed name, so an
                // executable in some folder reads P3DtoX.config from that same folder.
                return(info.DirectoryName + @"\P3DtoX.config");
            }
        }

        private void LB_Msg_SetText_OnThread(string value) {
            // BeginInvoke followed by a wait makes the call synchronous: the worker resumes only
            // after the label has changed on the UI thread.
            IAsyncResult ar = this.BeginInvoke(m_LB_Msg_SetText, new object[] { value });
            ar.AsyncWaitHandle.WaitOne();
            if (ar.IsCompleted) {
                this.EndInvoke(ar);
            }
        }
        /// <summary>
        /// Steps the bar count times, one marshalled call per step, adding each step to
        /// m_stepCount; a count of zero or less takes no step.
        /// </summary>
        private void PB_Conv_PerformStep_OnThread(int count) {
            if (m_PB_Conv_PerformStep != null) {
                for (int i = 0; i < count; i++) {
                    IAsyncResult ar = this.BeginInvoke(m_PB_Conv_PerformStep);
                    ar.AsyncWaitHandle.WaitOne();
                    if (ar.IsCompleted) {
                        this.EndInvoke(ar);
                    }
                    m_stepCount++;
                }
            }
        }
        /// <summary>
        /// Asks the UI thread whether the form still exists and has not been asked to close. A call
        /// that has not completed is treated as still created. A form whose window is already gone,
        /// or goes while the call waits, is not.
        /// </summary>
        private bool ConvertForm_GetCreated_OnThread() {
            try {
                // BeginInvoke throws InvalidOperationException when the form has no window handle,
                // which the catch below turns into false.
                IAsyncResult ar = this.BeginInvoke(m_ConvertForm_GetCreated);
                ar.AsyncWaitHandle.WaitOne();
                if (ar.IsCompleted) {
                    return((bool)(this.EndInvoke(ar)));
                }
            } catch (InvalidOperationException) {
                return(false);
            }
            return(true);
        }
        /// <summary>
        /// Shows the message box on the UI thread, owned by the form, and waits until it is closed.
        /// Once the form's window is gone there is nothing left to show it on.
        /// </summary>
        private void MessageBox_Show_OnThread(string text, MessageBoxIcon icon) {
            try {
                this.Invoke(new MessageBoxShowDelegate(MessageBox_Show), new object[] { text, icon });
            } catch (InvalidOperationException) {
            }
        }

        /// <summary>
        /// Each of the six load handlers follows one pattern: show which list of the file is being
        /// read, take one progress step, and set e.Cancel when the form is closing or gone.
        /// </summary>
        private void RokModel_FromFilePoints(object sender, sellarel.HumanMDL.RokModelFromFileEventArgs e) {
            LB_Msg_SetText_OnThread("ファイル \"" + new FileInfo(e.FilePath).Name + "\" の点リストを読み込み中...");
            PB_Conv_PerformStep_OnThread(1);
            e.Cancel = !ConvertForm_GetCreated_OnThread();
        }
        private void RokModel_FromFileLines(object sender, sellarel.HumanMDL.RokModelFromFileEventArgs e) {
            LB_Msg_SetText_OnThread("ファイル \"" + new FileInfo(e.FilePath).Name + "\" の線リストを読み込み中...");
            PB_Conv_PerformStep_OnThread(1);
            e.Cancel = !ConvertForm_GetCreated_OnThread();
        }
        private void RokModel_FromFileFaces(object sender, sellarel.HumanMDL.RokModelFromFileEventArgs e) {
            LB_Msg_SetText_OnThread("ファイル \"" + new FileInfo(e.FilePath).Name + "\" の面リストを読み込み中...");
            PB_Conv_PerformStep_OnThread(1);
            e.Cancel = !ConvertForm_GetCreated_OnThread();
        }
        private void RokModel_FromFileColors(object sender, sellarel.HumanMDL.RokModelFromFileEventArgs e) {
            LB_Msg_SetText_OnThread("ファイル \"" + new FileInfo(e.FilePath).Name + "\" の色リストを読み込み中...");
            PB_Conv_PerformStep_OnThread(1);
            e.Cancel = !ConvertForm_GetCreated_OnThread();
        }
        private void HumanModel_FromFileParts(object sender, sellarel.HumanMDL.HumanModelFromFileEventArgs e) {
            LB_Msg_SetText_OnThread("ファイル \"" + new FileInfo(e.FilePath).Name + "\" のパーツリストを読み込み中...");
            PB_Conv_PerformStep_OnThread(1);
            e.Cancel = !ConvertForm_GetCreated_OnThread();
        }
        private void HumanModel_FromFileMoves(object sender, sellarel.HumanMDL.HumanModelFromFileEventArgs e) {
            LB_Msg_SetText_OnThread("ファイル \"" + new FileInfo(e.FilePath).Name + "\" の動作リストを読み込み中...");
            PB_Conv_PerformStep_OnThread(1);
            e.Cancel = !ConvertForm_GetCreated_OnThread();
        }

        /// <summary>
        /// Runs on the background thread started by ConvertForm_Load; every way out of the try
        /// block, early returns included, passes through the finally block that closes the form.
        /// </summary>
        private void Convert_Thread() {
            // The marshalling delegates must exist before any load starts, since the event
            // handlers invoke them.
            m_LB_Msg_SetText         = new LabelSetTextDelegate(LB_Msg_SetText);
            m_PB_Conv_PerformStep    = new ProgressBarPerformStepDelegate(PB_Conv_PerformStep);
            m_ConvertForm_GetCreated = new FormGetCreatedDelegate(ConvertForm_GetCreated);

            FormCloseDelegate        close = new FormCloseDelegate(this.Close);

            // Attached before the loop so the loads below report their progress through the
            // handlers above.
            sellarel.HumanMDL.RokModel.FromFilePoints += new sellarel.HumanMDL.RokModelFromFileEventHandler(RokModel_FromFilePoints);
            sellarel.HumanMDL.RokModel.FromFileLines  += new sellarel.HumanMDL.RokModelFromFileEventHandler(RokModel_FromFileLines);
            sellarel.HumanMDL.RokModel.FromFileFaces  += new sellarel.HumanMDL.RokModelFromFileEventHandler(RokModel_FromFileFaces);
            sellarel.HumanMDL.RokModel.FromFileColors += new sellarel.HumanMDL.RokModelFromFileEventHandler(RokModel_FromFileColors);

            sellarel.HumanMDL.HumanModel.FromFileParts += new sellarel.HumanMDL.HumanModelFromFileEventHandler(HumanModel_FromFileParts);
            sellarel.HumanMDL.HumanModel.FromFileMoves += new sellarel.HumanMDL.HumanModelFromFileEventHandler(HumanModel_FromFileMoves);

            try {
                ArrayList errors = new ArrayList();
                foreach (string filePath in m_paths) {
                    FileInfo        info = new FileInfo(filePath);
                    // Checked before each file so a close request stops the batch between files.
                    if (!ConvertForm_GetCreated_OnThread()) {
                        return;
                    }

                    sellarel.HumanMDL.HumanModel model = null;
                    LB_Msg_SetText_OnThread("ファイル \"" + info.Name + "\" を読み込み中...");
                    try {
                        // Each file owns eight progress steps: the load events take some, the step
                        // after the load brings the file to seven, and the conversion's finally
                        // block adds the eighth.
                        m_stepCount = 0;
                        model = sellarel.HumanMDL.HumanModel.FromFile(filePath);
                        // A null model ends the whole batch; the finally block still closes the
                        // form, but no summary message is shown.
                        if (model == null) {
                            return;
                        }
                    } catch (Exception ex) {
                        errors.Add(ex.Message);
                        // A failed load fills the rest of the file's eight steps; for example,
                        // after two load events 8 - 2 = 6 more steps keep the bar in line with the
                        // file count.
                        PB_Conv_PerformStep_OnThread(8 - m_stepCount);
                        continue;
                    }
                    // After a load that raised three events, 7 - 3 = 4 more steps bring this file
                    // to seven.
                    PB_Conv_PerformStep_OnThread(7 - m_stepCount);
                    if (!ConvertForm_GetCreated_OnThread()) {
                        return;
                    }

                    LB_Msg_SetText_OnThread("ファイル \"" + info.Name + ".x\" に変換中...");
                    try {
                        // Output goes beside the input with .x appended to the full name, so
                        // model.p3d becomes model.p3d.x.
                        sellarel.HumanMDL.X.XConverter.Convert(filePath + ".x", model, m_config.ConvertConfig);
                    } catch (Exception ex) {
                        errors.Add(ex.Message);
                        continue;
                    } finally {
                        // Runs whether or not conversion throws, so a loaded file reaches its
                        // eighth step either way.
                        PB_Conv_PerformStep_OnThread(1);
                    }
                }
                if (!ConvertForm_GetCreated_OnThread()) {
                    return;
                }

                LB_Msg_SetText_OnThread("処理完了。");
                string message = "変換処理が完了しました。";
                // Messages from failed loads and conversions are listed one per line after the
                // completion notice.
                if (errors.Count >= 1) {
                    message += "\r\n\r\n以下のエラーが発生しました:\r\n";
                    message += string.Join("\r\n", (string[])errors.ToArray(typeof(string)));
                }
                MessageBox_Show_OnThread(message, MessageBoxIcon.Information);
            } catch (Exception e) {
                // Any other exception ends the batch and is reported with an error icon in place
                // of the summary.
                MessageBox_Show_OnThread(e.Message, MessageBoxIcon.Error);
            } finally {
                // Close must run on the UI thread. Waiting here keeps the thread alive until the
                // form has begun closing. m_closing lets this close through ConvertForm_Closing.
                // A window that is already gone (closed a second time) has nothing left to close.
                m_closing = true;
                try {
                    IAsyncResult ar = this.BeginInvoke(close);
                    ar.AsyncWaitHandle.WaitOne();
                    if (ar.IsCompleted) {
                        this.EndInvoke(ar);
                    }
                } catch (InvalidOperationException) {
                }
            }
        }

        #region デリゲートスレッドセーフメソッド
        #region LB_Msg_SetText
        delegate void LabelSetTextDelegate(string value);
        private void  LB_Msg_SetText(string value) { LB_Msg.Text = value; }
        #endregion

        #region PB_Conv_PerformStep
        delegate void ProgressBarPerformStepDelegate();
        private void  PB_Conv_PerformStep() { PB_Conv.PerformStep(); }
        #endregion

        #region ConvertForm_GetCreated
        delegate bool FormGetCreatedDelegate();
        /// <summary>
        /// Reads state owned by the UI thread, so the worker reaches it only through
        /// ConvertForm_GetCreated_OnThread.
        /// </summary>
        private bool  ConvertForm_GetCreated() { return(this.Created && !m_closing); }
        #endregion

        #region ConvertForm_Close
        /// <summary>
        /// Matches Form.Close so the worker can marshal the close in its finally block.
        /// </summary>
        delegate void FormCloseDelegate();
        #endregion

        #region MessageBox_Show
        delegate void MessageBoxShowDelegate(string text, MessageBoxIcon icon);
        /// <summary>
        /// Passing the form as owner keeps the box over the progress window.
        /// </summary>
        private void  MessageBox_Show(string text, MessageBoxIcon icon) { MessageBox.Show(this, text, "P3DtoX", MessageBoxButtons.OK, icon); }
        #endregion
        #endregion

        #region イベントハンドラ
        private void ConvertForm_Load(object sender, System.EventArgs e) {
            // Eight steps per file, matching the budget Convert_Thread keeps for each one.
            PB_Conv.Maximum = m_paths.Length * 8;
            this.Activate();
            Thread thread = new Thread(new ThreadStart(Convert_Thread));
            // A background thread does not keep the process alive once the form's message loop has
            // ended.
            thread.IsBackground = true;
            thread.Start();
        }
        private void ConvertForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // The close box only asks the batch to stop; Convert_Thread closes the form once it
            // has stopped.
            if (!m_closing) {
                m_closing = true;
                e.Cancel  = true;
            }
        }
        #endregion
    }
}
