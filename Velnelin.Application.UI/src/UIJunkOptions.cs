/*
 * A junk-mail options dialog that loads the current junk settings and the safe and blocked sender
 * lists, lets the user edit them, and writes them back when OK is clicked. Setting Shell is the
 * step that loads data. It reads the settings through the shell's configuration manager and the
 * two lists from the classification manager, and fills the controls from them. The list buttons
 * edit the lists in memory and raise a per-list changed flag. btnOk_Click then stores a rebuilt
 * settings object, plus only those lists whose flag is set. Shell must therefore be assigned
 * before OK is clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Velnelin;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Application.ObjectModel;

using DevExpress.XtraEditors;

namespace Velnelin.Application.UI
{
   /// <summary>
   /// <para>Allows the user to configure the junk filter features of Velnelin.</para>
   /// </summary>
   public partial class UIJunkOptions : XtraForm
   {
      /// <summary>
      /// <para>Specifies the editing pages that are available from this class.</para>
      /// </summary>
      public enum JunkPages
      {
         General,
         /// <summary>
         /// <para>Provides allows editing of the safe list.</para>
         /// </summary>
         SafeList,
         /// <summary>
         /// <para>Provides allows editing of the blocked list.</para>
         /// </summary>
         BlockedList,
         /// <summary>
         /// <para>Provides access to sensitivity and training options.</para>
         /// </summary>
         Filter
      }
      
      /// <summary>
      /// Builds the controls only; no settings or lists are loaded until Shell is assigned.
      /// </summary>
      public UIJunkOptions()
      {
         InitializeComponent();

         btnClearSpamBase.Enabled = true;
      }

      /// <summary>
      /// <para>Gets or sets the active page of the dialog.</para>
      /// </summary>
      /// <value>A value specifying the tab page to make active.</value>
      public JunkPages ActivePage
      {
         // Write-only. A value outside the four cases leaves the selected page unchanged.
         set
         {
            switch (value)
            {
               case JunkPages.General:
                  tabInfo.SelectedTabPage = tpJunkGeneral;
                  break;

               case JunkPages.SafeList:
                  tabInfo.SelectedTabPage = tpSafe;
                  break;

               case JunkPages.BlockedList:
                  tabInfo.SelectedTabPage = tpBlocked;
                  break;

               case JunkPages.Filter:
                  tabInfo.SelectedTabPage = tpFilter;
                  break;
            }
         }
      }

      /// <summary>
      /// <para>Gets or sets the shell reference.</para>
      /// </summary>
      /// <value>A reference to the application shell.</value>
      public IShell Shell
      {
         // Each assignment reloads the settings and both lists from their sources and refills
         // every control, replacing whatever the dialog showed before.
         set
         {
            shell_ = value;
            SetupFilterOptions();
         }
      }
      #region Event Handlers

      /// <summary>
      /// Settings are saved only when SetupFilterOptions has loaded them, which leaves
      /// junkMailSettings_ non-null. List changes are written through cm_, which is also set there.
      /// </summary>
      private void btnOk_Click(object sender, EventArgs e)
      {
          if (junkMailSettings_ != null)
          {
              IConfigurationManager cm = shell_.ConfigurationManager;

              // The slider is inverted and mapped onto a cut-off from 0.6 to 1.0. For example,
              // slider 0 gives 1.0, slider 50 gives 100 - 50 = 50 and 0.6 + 50 * 0.4 / 100 = 0.8,
              // and slider 100 gives 0.6. So higher sensitivity gives a lower cut-off.
              int value = 100 - spamCutOff.Value;
              double cutOff = (0.6 + value * 0.4 / 100);

              // MarkAndMove stays the action if no radio button is checked. Otherwise the first
              // checked button in the order Ignore, Mark, Move decides.
              JunkMailSettings.JunkMailActions action = JunkMailSettings.JunkMailActions.MarkAndMove;

              if (chkIgnoreSpam.Checked)
                  action = JunkMailSettings.JunkMailActions.Ignore;
              else if (chkMarkSpam.Checked)
                  action = JunkMailSettings.JunkMailActions.MarkAndLeave;
              else if (chkMoveSpam.Checked)
                  action = JunkMailSettings.JunkMailActions.MarkAndMove;

              // A new settings object is built from the date range, cut-off and action rather than
              // changing the loaded one, and it then replaces the loaded one.
              junkMailSettings_ = new JunkMailSettings(this.dateRange2.UnitKind, this.dateRange2.Units, cutOff, action);

              cm.JunkSettings = junkMailSettings_;
          }

         // The lists were edited in place. They are handed back only when some add, edit or remove
         // actually changed them.
         if (safeListChanged_)
            cm_.SafeList = safeList_;

         if (blockedListChanged_)
            cm_.BlockedList = blockedList_;
      }

      #endregion

      #region Accessors

      /// <summary>
      /// Maps the slider to a label. Values below 33 show Low, 33 to 65 show Medium, and 66 and up
      /// show High. For example, the designer's default of 50 shows Medium.
      /// </summary>
      private void spamCutOff_ValueChanged(object sender, EventArgs e)
      {
         int value = spamCutOff.Value;

         if (value < 33)
            spamSensitivity.Text = "Low (categorizes most e-mail as not spam)";
         else if (value >= 33 && value < 66)
            spamSensitivity.Text = "Medium";
         else
            spamSensitivity.Text = "High (categorizes most e-mail as spam)";
      }

      /// <summary>
      /// The button stays disabled for the rest of this dialog's life. The finally block clears the
      /// in-progress flag even if clearing throws, then pumps pending window messages.
      /// </summary>
      private void btnClearSpamBase_Click(object sender, EventArgs e)
      {
         btnClearSpamBase.Enabled = false;

         IShellShim shell = ConfigurationManager.Instance.PluginContext.Shell;
         shell.OperationInProgress = true;

         try
         {
            IClassificationManager cm = ClassificationManager.Instance;
            cm.ClearKnowledgeBase();
         }
         finally
         {
            shell.OperationInProgress = false;

            System.Windows.Forms.Application.DoEvents();
         }
      }

      #endregion
      #region Helper Methods

      /// <summary>
      /// Loads state for the whole dialog, so it must run before OK can save anything.
      /// </summary>
      void SetupFilterOptions()
      {
         cm_ = ClassificationManager.Instance;
         safeList_ = cm_.SafeList;
         blockedList_ = cm_.BlockedList;

         PopulateSendersList(safeList_, this.lbxSafe);
         PopulateSendersList(blockedList_, this.lbxBlocked);

         IConfigurationManager cm = shell_.ConfigurationManager;
         JunkMailSettings junksettings = cm.JunkSettings;

         this.junkMailSettings_ = junksettings;

         this.dateRange2.UnitKind = junksettings.UnitKind;
         this.dateRange2.Units = junksettings.Units;

         // Inverse of the mapping in btnOk_Click. For example, a stored cut-off of 0.8 gives d =
         // 50 and slider 50, and 0.9 gives d = 75 and slider 25.
         double d = (junksettings.SpamCutOff - 0.6) * 100.0 / 0.4;

         // The value is rounded to the nearest whole number before the cast.
         int cutIndex = (int)Math.Round(100 - d);

         this.spamCutOff.Value = cutIndex;

         // Called directly so the label matches the loaded value even when setting Value raises no
         // change event, for example when the value is already 50.
         spamCutOff_ValueChanged(spamCutOff, EventArgs.Empty);

         // The three buttons share radio group 1, so checking one unchecks the others. An action
         // outside these cases leaves the designer's default, Move, checked.
         switch (junksettings.Action)
         {
            case JunkMailSettings.JunkMailActions.Ignore:
               chkIgnoreSpam.Checked = true;
               break;
            case JunkMailSettings.JunkMailActions.MarkAndLeave:
               chkMarkSpam.Checked = true;
               break;
            case JunkMailSettings.JunkMailActions.MarkAndMove:
               chkMoveSpam.Checked = true;
               break;
         }
      }

      /// <summary>
      /// Clears the box first so repeated loads do not duplicate entries, then adds each address
      /// string in the list's enumeration order.
      /// </summary>
      private void PopulateSendersList(ISenderList list, ListBoxControl lbx)
      {
         lbx.Items.Clear();
         foreach (string str in list)
            lbx.Items.Add(str);
      }

      #endregion

      #region Event Handlers

      /// <summary>
      /// Each nav bar item selects the tab page that matches it, mirroring ActivePage.
      /// </summary>
      private void btnSafe_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
      {
         tabInfo.SelectedTabPage = tpSafe;
      }

      private void btnBlocked_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
      {
         tabInfo.SelectedTabPage = tpBlocked;
      }

      private void btnFilter_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
      {
         tabInfo.SelectedTabPage = tpFilter;
      }

      private void btnJunk_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
      {
         tabInfo.SelectedTabPage = tpJunkGeneral;
      }

      /// <summary>
      /// The address is trimmed. Blank input and addresses that already exist in the safe list are
      /// ignored without any message.
      /// </summary>
      private void btnAddSafe_Click(object sender, EventArgs e)
      {
         using (UIAddList dlg = new UIAddList())
         {
            dlg.Text = "Add an address";

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                string address = dlg.Address.Trim();

                if (address.Length > 0)
                {
                    if (safeList_.Exists(address) == false)
                    {
                        safeList_.Add(address);
                        safeListChanged_ = true;
                        lbxSafe.Items.Add(address);
                    }
                }
            }
         }
      }

      /// <summary>
      /// Replaces the selected safe address. An unchanged or blank result does nothing. Otherwise
      /// the old address is removed. If the new one already exists, the row is dropped instead of
      /// duplicated; for example, editing "a" to "b" when "b" is listed leaves a single "b".
      /// Otherwise the row is rewritten in place and the new address is added.
      /// </summary>
      private void btnEditSafe_Click(object sender, EventArgs e)
      {
          if (lbxSafe.SelectedValue == null)
              return;

          using (UIAddList dlg = new UIAddList())
          {
              dlg.Text = "Edit address";
              dlg.Address = lbxSafe.SelectedValue as String;

              if (dlg.ShowDialog(this) == DialogResult.OK)
              {
                  string address = dlg.Address.Trim();

                  if (address.Length > 0)
                  {
                      // The row text at SelectedIndex is the value actually removed from the list.
                      string current = lbxSafe.Items[lbxSafe.SelectedIndex] as String;
                      if (current != address)
                      {
                          safeList_.Remove(current);
                          safeListChanged_ = true;

                          if (safeList_.Exists(address))
                          {
                              lbxSafe.Items.RemoveAt(lbxSafe.SelectedIndex);
                          }
                          else
                          {
                              lbxSafe.Items[lbxSafe.SelectedIndex] = address;
                              safeList_.Add(address);
                          }
                      }
                  }
              }
          }
      }

      /// <summary>
      /// Edit and Remove are usable only while a row is selected; the designer starts them
      /// disabled.
      /// </summary>
      private void lbxSafe_SelectedIndexChanged(object sender, EventArgs e)
      {
         bool onoff = (lbxSafe.SelectedValue != null);

         btnEditSafe.Enabled = onoff;
         btnRemoveSafe.Enabled = onoff;
      }

      /// <summary>
      /// Same rules as adding a safe address: the address is trimmed, and blank or duplicate
      /// entries are skipped.
      /// </summary>
      private void btnAddBlocked_Click(object sender, EventArgs e)
      {
          using (UIAddList dlg = new UIAddList())
          {
              dlg.Text = "Add an address";

              if (dlg.ShowDialog(this) == DialogResult.OK)
              {
                  string address = dlg.Address.Trim();

                  if (address.Length > 0)
                  {
                      if (blockedList_.Exists(address) == false)
                      {
                          blockedList_.Add(address);
                          lbxBlocked.Items.Add(address);
                          blockedListChanged_ = true;
                      }
                  }
              }
          }
      }

      /// <summary>
      /// Same replace logic as btnEditSafe_Click, applied to the blocked list and its list box.
      /// </summary>
      private void btnEditBlocked_Click(object sender, EventArgs e)
      {
          if (lbxBlocked.SelectedValue == null)
              return;

          using (UIAddList dlg = new UIAddList())
          {
              dlg.Text = "Edit address";
              dlg.Address = lbxBlocked.SelectedValue as String;

              if (dlg.ShowDialog(this) == DialogResult.OK)
              {
                  string address = dlg.Address.Trim();

                  if (address.Length > 0)
                  {
                      string current = lbxBlocked.Items[lbxBlocked.SelectedIndex] as String;
                      if (current != address)
                      {
                          blockedList_.Remove(current);
                          blockedListChanged_ = true;

                          if (blockedList_.Exists(address))
                          {
                              lbxBlocked.Items.RemoveAt(lbxBlocked.SelectedIndex);
                          }
                          else
                          {
                              lbxBlocked.Items[lbxBlocked.SelectedIndex] = address;
                              blockedList_.Add(address);
                          }
                      }
                  }
              }
          }
      }

      /// <summary>
      /// Keeps the blocked list's Edit and Remove buttons in step with the selection.
      /// </summary>
      private void lbxBlocked_SelectedIndexChanged(object sender, EventArgs e)
      {
         bool onoff = (lbxBlocked.SelectedValue != null);

         btnEditBlocked.Enabled = onoff;
         btnRemoveBlocked.Enabled = onoff;
      }

      /// <summary>
      /// Removes the selected address from both the safe list and its list box, and flags the safe
      /// list for saving.
      /// </summary>
      private void btnRemoveSafe_Click(object sender, EventArgs e)
      {
          if (lbxSafe.SelectedItem == null)
              return;

          string address = lbxSafe.SelectedItem as String;

          safeList_.Remove(address);

          lbxSafe.Items.Remove(lbxSafe.SelectedItem);
          safeListChanged_ = true;
      }

      /// <summary>
      /// Removes the selected address from both the blocked list and its list box, and flags the
      /// blocked list for saving.
      /// </summary>
      private void btnRemoveBlocked_Click(object sender, EventArgs e)
      {
          if (lbxBlocked.SelectedItem == null)
              return;

          string address = lbxBlocked.SelectedItem as String;

          blockedList_.Remove(address);

          lbxBlocked.Items.Remove(lbxBlocked.SelectedItem);
          blockedListChanged_ = true;
      }

      #endregion

      /// <summary>
      /// Set by SetupFilterOptions. btnOk_Click uses it to store the changed lists.
      /// </summary>
      private IClassificationManager cm_;
      /// <summary>
      /// Null until Shell is assigned, which makes btnOk_Click skip saving settings.
      /// </summary>
      private JunkMailSettings junkMailSettings_;
      /// <summary>
      /// Taken from cm_ and changed in place by the safe-list handlers.
      /// </summary>
      private ISenderList safeList_;
      /// <summary>
      /// Taken from cm_ and changed in place by the blocked-list handlers.
      /// </summary>
      private ISenderList blockedList_;
      private IShell shell_;
      /// <summary>
      /// Set by any add, edit or remove of the matching list; btnOk_Click stores a list only when
      /// its flag is true.
      /// </summary>
      private bool safeListChanged_ = false;
      private bool blockedListChanged_ = false;
   }
}
