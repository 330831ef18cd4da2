/*
 * A WinForms user control with two tab pages: at load time it creates an alarm editor and an alarm
 * type editor and docks one into each page. The constructor builds the designer layout, looks up
 * the alarm manager under the "AlarmManager" key and hooks Disposed. Load adds the editors,
 * applies the current language once and subscribes to language changes, and the Disposed handler
 * removes that subscription. The obsolete read-only members pass straight through to the alarm
 * manager.
 */
using Garretor.Windows;
using Garretor.Windows.Forms;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Garretor.Dispenser.Managers.Alarms;
using Garretor.Internationalization;

namespace Garretor.Dispenser.UI.UserControls.Alarms
{
    /// <summary>
    /// 警報設定統合管理UserControl
    /// 
    /// 【役割】
    /// - 警報設定（アラーム設定）と警報種別設定のTabControlを提供
    /// - 共通の便利メソッド・プロパティを集約
    /// - 各Editorをタブに配置し、責務を分担
    /// 
    /// 【実装概要】
    /// - TabControl：AlarmEditとAlarmTypeEditを選択可能化
    /// - 共通メソッド：ReadOnlyModeをバックエンドのAlarmManagerへ設定
    /// 
    /// 【使用方法】
    /// <code>
    /// // 初期化
    /// var controller = new UcAlarmEditPro();
    /// 
    /// // ReadOnlyモード設定
    /// controller.SetReadOnlyMode(true);
    /// </code>
    /// </summary>
    public class UcAlarmEditPro : ThemeUserControl
    {
        /// <summary>
        /// Both editors stay null until the Load handler creates them, so anything run before Load
        /// must not touch them.
        /// </summary>
        private UcAlarmEdit alarmEdit;
        private UcAlarmTypeEdit alarmTypeEdit;
        
        /// <summary>
        /// バックエンドのAlarmManager
        /// </summary>
        private IAlarmManager _alarmManager = null;

        /// <summary>
        /// The tab control and its two pages are built by InitializeComponent and later get their
        /// captions reapplied on each language change.
        /// </summary>
        private TabControl tabUcSelect;
        private TabPage tabPageAlarm;
        private TabPage tabPageAlmType;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 初期化子
        /// </summary>
        public UcAlarmEditPro()
        {
            InitializeComponent();
            // The obsolete read-only members dereference this field, so they rely on this lookup
            // having returned a manager.
            _alarmManager = GlobalManager.Instance.GetManager<IAlarmManager>("AlarmManager");
            // UserControlが破棄される前に購読を解除
            this.Disposed += new EventHandler(UserControl_Disposed);
        }

        /// <summary>
        /// UserControl読み込み時の初期化
        /// </summary>
        private void UcAlarmEditPro_Load(object sender, EventArgs e)
        {
            //アラーム設定用
            alarmEdit = new UcAlarmEdit()
            {
                Dock = DockStyle.Fill
            };
            //アラーム種別設定用
            alarmTypeEdit = new UcAlarmTypeEdit()
            {
                Dock = DockStyle.Fill
            };

            // The editors are added after the designer layout exists, and each one fills its page
            // because it is docked with Fill.
            tabPageAlarm.Controls.Add( alarmEdit );
            tabPageAlmType.Controls.Add( alarmTypeEdit );

            // 言語変更イベントを購読します
            OnLanguageChanged( this, GlobalInternationalizationManager.Language.GetCurrentLanguage() );
            // The language event is static, so this subscription keeps the control reachable until
            // UserControl_Disposed removes it.
            GlobalInternationalizationManager.Language.OnLanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// UserControlが破棄される際に購読を解除します
        /// </summary>
        private void UserControl_Disposed(object sender, EventArgs e)
        {
            // The Load handler subscribes in design mode too, so the handler is removed in every mode.
            try
            {
                // Any exception here is swallowed so that disposal still runs to the end.
                GlobalInternationalizationManager.Language.OnLanguageChanged -= OnLanguageChanged;
            }
            catch( Exception )
            {
                // 購読解除失敗は無視します
            }
        }

        /// <summary>
        /// 言語変更時の処理
        /// </summary>
        private void OnLanguageChanged(object sender, string e)
        {
            try
            {
                // Invoke needs a window handle, so language changes that arrive before the handle
                // exists or after disposal are skipped.
                if( !IsHandleCreated || IsDisposed )
                    return;

                ControlExtensions.Invoke( this, new Action( async () =>
                {
                    // Controlの多言語化
                    this.SetLanguage( e );

                    var resources = new ComponentResourceManager( typeof( UcAlarmEdit ) );

                    // 追加UIの設定
                    resources.ApplyResources( this.tabUcSelect, "tabUcSelect" );
                    // Each tab caption is reapplied so that it shows text in the newly selected
                    // language.
                    resources.ApplyResources( this.tabPageAlarm, "tabPageAlarm" );
                    resources.ApplyResources( this.tabPageAlmType, "tabPageAlmType" );

                } ) );
            }
            catch( Exception ex )
            {
                // Debug出力にエラー内容を記載します
                string outputStr = ex.Message + Environment.NewLine + ex.StackTrace;
                // Failures go only to debug output, and a failed language switch is not reported
                // to the caller.
                Debug.WriteLine( outputStr );
            }
        }


        //====================================================================
        //-- プロパティ
        //====================================================================
        /// <summary>
        /// ReadOnlyモード用プロパティ
        /// </summary>
        [Obsolete]
        public bool IsReadOnlyMode => _alarmManager.IsReadOnlyMode;
        
        //====================================================================
        //-- 機能メソッド
        //====================================================================
        /// <summary>
        /// バックエンドのストア機能をReadOnlyモードにする
        /// </summary>
        [Obsolete]
        public void SetReadOnlyMode(bool isReadOnly = true) => _alarmManager.SetReadOnlyMode(isReadOnly);
        

        /// <summary>
        /// The Disposed event, and with it the unsubscription, is raised from inside base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcAlarmEditPro));
            this.tabUcSelect = new System.Windows.Forms.TabControl();
            this.tabPageAlarm = new System.Windows.Forms.TabPage();
            this.tabPageAlmType = new System.Windows.Forms.TabPage();
            this.tabUcSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabUcSelect
            // 
            resources.ApplyResources(this.tabUcSelect, "tabUcSelect");
            this.tabUcSelect.Controls.Add(this.tabPageAlarm);
            this.tabUcSelect.Controls.Add(this.tabPageAlmType);
            this.tabUcSelect.Name = "tabUcSelect";
            this.tabUcSelect.SelectedIndex = 0;
            // 
            // tabPageAlarm
            // 
            resources.ApplyResources(this.tabPageAlarm, "tabPageAlarm");
            this.tabPageAlarm.Name = "tabPageAlarm";
            this.tabPageAlarm.UseVisualStyleBackColor = true;
            // 
            // tabPageAlmType
            // 
            resources.ApplyResources(this.tabPageAlmType, "tabPageAlmType");
            this.tabPageAlmType.Name = "tabPageAlmType";
            this.tabPageAlmType.UseVisualStyleBackColor = true;
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabUcSelect);
            this.Name = "UcAlarmEditPro";
            this.Load += new System.EventHandler(this.UcAlarmEditPro_Load);
            this.tabUcSelect.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
