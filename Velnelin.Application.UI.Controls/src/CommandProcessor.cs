/*
 * Turns command requests raised by a view into DevExpress bar items and keeps them in step with
 * their commands. Setting View subscribes to the view's CommandRequested event. Each request in a
 * batch goes through ProcessRequest, which sends it to add, change or remove handling. Adding
 * first looks for an existing menu or toolbar link whose caption matches the command name and
 * adopts it; otherwise it creates a new item, and container commands recurse into submenus. Two
 * dictionaries hold the command-to-item and item-to-commands links, and createdItems_ marks the
 * items built here, so only those are destroyed on removal or Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraBars;

using Velnelin.Application.ObjectModel;
using Velnelin.Core;

namespace Velnelin.Application.UI.Controls {
	public class CommandProcessor : IDisposable {
		/// <summary>
		/// Every lookup and creation goes through the bar manager, so it must be non-null before
		/// any request arrives. No view is attached until View is set.
		/// </summary>
		public CommandProcessor( BarManager barManager ) {
			barManager_ = barManager;
			view_ = null;
		}

		#region Public Properties
			/// <summary>
			/// Setting a new view first unsubscribes the old one, so a replaced view no longer
			/// drives this processor; assigning null only detaches. Items already added for the old
			/// view stay in place.
			/// </summary>
			public IView View {
				set {
					if ( view_ != null ) {
						view_.CommandRequested -= new EventHandler<CommandRequestEventArgs>( view_CommandRequested );
					}
					view_ = value;
					if ( view_ != null ) {
						view_.CommandRequested += new EventHandler<CommandRequestEventArgs>( view_CommandRequested );
					}
				}
				get {
					return view_;
				}
			}
		#endregion

		#region Private Methods

			/// <summary>
			/// Finds the top-level submenu whose caption, with its first ampersand removed and
			/// ignoring letter case, equals menuName; if none exists, appends a new submenu to the
			/// main menu. For example, a caption of "&amp;File" matches the name "file". Returns
			/// null for a null or empty name.
			/// </summary>
			private BarSubItemLink EnsureMenu( string menuName ) {
				if ( string.IsNullOrEmpty( menuName ) ) {
					return null;
				}

				foreach ( BarItemLink l in barManager_.MainMenu.ItemLinks ) {
					BarSubItemLink l2 = l as BarSubItemLink;
					if ( l2 == null ) {
						continue;
					}

					if ( string.Compare( ExtractName( l2.Caption ), menuName, true ) == 0 ) {
						return l2;
					}
				}

				BarSubItem item = new BarSubItem( barManager_, menuName );
				return barManager_.MainMenu.AddItem( item ) as BarSubItemLink;
			}

			/// <summary>
			/// With no name, returns the first bar that is not the main menu, creating an unnamed
			/// bar if there is none. With a name, returns the bar whose BarName matches ignoring
			/// case, or creates one. Bar names are compared without stripping ampersands.
			/// </summary>
			private Bar EnsureToolbar( string toolbarName ) {
				Bar newBar;

				if ( string.IsNullOrEmpty( toolbarName ) ) {
					newBar = null;
					foreach ( Bar bar in barManager_.Bars ) {
						// The main menu is itself a Bar, so it is skipped to keep toolbar buttons
						// off it.
						if ( bar == barManager_.MainMenu ) {
							continue;
						}

						newBar = bar;
						break;
					}

					if ( newBar == null ) {
						newBar = CreateViewBar( "" );
					}

					return newBar;
				} else {
					foreach ( Bar bar in barManager_.Bars ) {
						if ( string.Compare( bar.BarName, toolbarName, true ) == 0 ) {
							return bar;
						}
					}
					return CreateViewBar( toolbarName );
				}
			}

			/// <summary>
			/// Docks the new bar at the top, on the highest DockRow seen, one column past the
			/// highest DockCol. For example, with top bars at (row 0, col 0), (row 1, col 0) and
			/// (row 1, col 2), moving to row 1 resets the column, and the loop ends with row 1, col
			/// 3.
			/// </summary>
			private Bar CreateViewBar( string toolbarName ) {
				Bar bar;
				int lastCol = 0;
				int lastRow = 0;

				bar = new Bar( barManager_ );
				foreach ( Bar newBar in barManager_.Bars ) {
					if ( newBar.DockStyle == BarDockStyle.Top ) {
						if ( newBar.DockRow > lastRow ) {
							lastRow = newBar.DockRow;
							lastCol = 0;
						}

						if ( newBar.DockCol >= lastCol ) {
							lastCol = newBar.DockCol + 1;
						}
					}
				}
				bar.DockCol = lastCol;
				bar.DockRow = lastRow;
				bar.DockStyle = BarDockStyle.Top;

				bar.BarName = toolbarName;
				return bar;
			}
		#endregion

		#region IDisposable Members
			/// <summary>
			/// The finalizer passes false, so only the disposed flag is set; the view subscription
			/// and bar items are not touched from the finalizer.
			/// </summary>
			~CommandProcessor() {
				Dispose( false );
			}

			/// <summary>
			/// A view can send several requests in one event. They are applied in list order, so an
			/// add followed by a change of the same command works within one batch.
			/// </summary>
			private void view_CommandRequested( object sender, CommandRequestEventArgs e ) {
				foreach ( CommandRequest r in e.Requests ) {
					ProcessRequest( r );
				}
			}

			/// <summary>
			/// Processes command requests.
			/// </summary>
			/// <param name="request">The request to process.</param>
			public void ProcessRequest( CommandRequest request ) {
				// Null requests are rejected. A kind other than Add, Change or Remove falls
				// through the switch and is ignored.
				Utility.EnsureNotNull( request, "request" );

				switch ( request.Kind ) {
					case RequestKind.Add: ProcessAddRequest( request ); break;
					case RequestKind.Change: ProcessChangeRequest( request ); break;
					case RequestKind.Remove: ProcessRemoveRequest( request ); break;
				}
			}

			/// <summary>
			/// Processes remove requests.
			/// </summary>
			/// <param name="cr">The request to be processed.</param>
			private void ProcessRemoveRequest( CommandRequest cr ) {
				ICommand p = cr.Command;
				RecursiveRemoveCommand( p );
			}

			/// <summary>
			/// Recursively processes remove requests.
			/// </summary>
			/// <param name="command">The command to be removed.</param>
			private void RecursiveRemoveCommand( ICommand command ) {
				// The parent is unmapped before its children. RemoveCommand does nothing for a
				// command that never got an item, so a partly added tree can still be removed.
				RemoveCommand( command );

				ICommandContainer cmdContainer = command as ICommandContainer;
				if ( cmdContainer != null ) {
					foreach ( ICommand child in cmdContainer.Commands ) {
						RecursiveRemoveCommand( child );
					}
				}
			}

			/// <summary>
			/// Processing entry point for handling change requests.
			/// </summary>
			/// <param name="cr">The request to be processed.</param>
			private void ProcessChangeRequest( CommandRequest cr ) {
				ProcessChangeRecursive( cr );
			}

			/// <summary>
			/// Recursively processes change requests.
			/// </summary>
			/// <param name="cr">The request to be processed.</param>
			private void ProcessChangeRecursive( CommandRequest cr ) {
				// A command that was never added has no item, so a change to it is dropped, along
				// with any change to its children.
				if ( commandItemMap_.ContainsKey( cr.Command ) == false ) {
					return;
				}

				BarItem item = commandItemMap_[cr.Command];

				// Caption and hint are refreshed on every change, whatever the action, so a
				// renamed command gets its new label from any change request.
				UpdateCaptionAndHint( cr.Command, item );

				switch ( cr.Action ) {
					case RequestAction.Disable: {
							// The command flag and the item are both disabled. For dispatch
							// commands the click handler is also detached, so clicks no longer
							// reach CommandProcessor_ItemClick.
							cr.Command.UIFlags |= CommandUIFlags.Disabled;
							item.Enabled = false;
							if ( ( cr.Command.Flags & CommandFlags.Executable ) != 0 ) {
								item.ItemClick -= new ItemClickEventHandler( CommandProcessor_ItemClick );
							}
						}
						break;

					case RequestAction.Enable: {
							// XOR clears the Disabled bit only because the bit was just tested as
							// set; on a clear bit it would set it. The handler is reattached only
							// in that case, so repeated Enable requests do not attach it twice.
							if ( ( cr.Command.UIFlags & CommandUIFlags.Disabled ) != 0 ) {
								cr.Command.UIFlags ^= CommandUIFlags.Disabled;
								// if command was previously disabled, then reconnect the 
								// event handler
								if ( ( cr.Command.Flags & CommandFlags.Executable ) != 0 ) {
									item.ItemClick += new ItemClickEventHandler( CommandProcessor_ItemClick );
								}
							}
							item.Enabled = true;
						}
						break;

					case RequestAction.Hide: {
							// Hiding also marks the command Disabled and detaches the click
							// handler, but it leaves item.Enabled unchanged.
							item.Visibility = BarItemVisibility.Never;
							cr.Command.UIFlags |= CommandUIFlags.Disabled;
							if ( ( cr.Command.Flags & CommandFlags.Executable ) != 0 ) {
								item.ItemClick -= new ItemClickEventHandler( CommandProcessor_ItemClick );
							}
						}
						break;

					case RequestAction.Show: {
							// Show clears Disabled if it is set and then reattaches the click
							// handler for dispatch commands, as Enable does. It does not touch
							// item.Enabled, so an item disabled before hiding stays greyed until
							// an Enable request.
							item.Visibility = BarItemVisibility.Always;
							// reactivate the command
							if ( ( cr.Command.UIFlags & CommandUIFlags.Disabled ) != 0 ) {
								cr.Command.UIFlags ^= CommandUIFlags.Disabled;
								if ( ( cr.Command.Flags & CommandFlags.Executable ) != 0 ) {
									item.ItemClick += new ItemClickEventHandler( CommandProcessor_ItemClick );
								}
							}
						}
						break;

					default:
						// Any other action value throws, so a change request for a mapped command
						// must carry one of these four actions.
						throw new InvalidOperationException( "The method or operation is not implemented." );
				}

				// Each child gets a fresh request with the same kind and action, so disabling a
				// submenu disables every entry under it.
				if ( cr.Command is ICommandContainer ) {
					ICommandContainer txt = (ICommandContainer)cr.Command;
					foreach ( ICommand child in txt.Commands ) {
						ProcessChangeRecursive( new CommandRequest( child, cr.Kind, cr.Action ) );
					}
				}
			}

			/// <summary>
			/// Updates the caption and hint all controls associated with the given command.
			/// </summary>
			/// <param name="command">The command whose controls caption and hint will be updated.</param>
			/// <param name="ownerItem">The tool strip item that is the wrapper for the command.</param>
			private void UpdateCaptionAndHint( ICommand command, BarItem ownerItem ) {
				// Caption and paint style are rewritten only when the names differ once the first
				// ampersand is removed and case is ignored. For example, "&Open" against "O&pen"
				// compares "Open" with "Open", so the old caption stays. NoTitle gives
				// CaptionInMenu; otherwise any image gives Standard, and no image gives Caption.
				if ( string.Compare( ExtractName( ownerItem.Caption ), ExtractName( command.Name ), true ) != 0 ) {
					if ( ( command.UIFlags & CommandUIFlags.NoTitle ) == 0 ) {
						if ( command.LargeEnabledImage != null || command.SmallEnabledImage != null ) {
							ownerItem.PaintStyle = BarItemPaintStyle.Standard;
						}
						else {
							ownerItem.PaintStyle = BarItemPaintStyle.Caption;
						}
					}
					else {
						ownerItem.PaintStyle = BarItemPaintStyle.CaptionInMenu;
					}
					ownerItem.Caption = command.Name;
				}

				// A null or empty description clears any earlier hint instead of keeping it.
				string hint = command.Description;
				if ( hint != null && hint.Length > 0 ) {
					ownerItem.Hint = hint;
				}
				else {
					ownerItem.Hint = string.Empty;
				}
			}

			/// <summary>
			/// Processes a request for adding a given command to the GUI.
			/// </summary>
			/// <param name="cr">The request to be processed.</param>
			private void ProcessAddRequest( CommandRequest cr ) {
				// Null commands are ignored. A command whose preferred parent already has an item
				// goes into that parent's submenu. Otherwise it is placed by Location and
				// ToolbarName, adopting existing items before creating new ones.
				ICommand cmd = cr.Command;
				if ( cmd == null ) {
					return;
				}

				BarItem item = null;
				if ( cmd.PreferredParent == null || commandItemMap_.ContainsKey( cmd.PreferredParent ) == false ) {

					// search existing menus and their items for the command
					bool commandWired = false;
					if ( ( cmd.Location & CommandLocation.Menu ) != 0 ) {
						if ( barManager_.MainMenu != null ) {
							// For menu placement, ToolbarName is also used as the top-level menu
							// name. EnsureMenu creates that menu if it is missing; when the name
							// is empty it returns null and no existing entries are searched.
							BarSubItemLink addedMenu = EnsureMenu( cmd.ToolbarName );

							if ( addedMenu != null ) {
								BarItemLink l2 = null;
								// A link matches by caption or by its item's AccessibleName; a
								// container command takes only a submenu. The loop does not stop at
								// the first match, so every match is associated and item ends as the
								// last one. commandWired records that a click handler was attached
								// here.
								foreach ( BarItemLink l1 in ( (BarCustomContainerItemLink)addedMenu ).Item.ItemLinks ) {
									l2 = l1;
									if ( ( string.Compare( ExtractName( l2.Caption ), ExtractName( cmd.Name ), true ) == 0 || string.Compare( ExtractName( l2.Item.AccessibleName ), ExtractName( cmd.Name ), true ) == 0 ) && ( !( cmd is ICommandContainer ) || l2.Item is BarSubItem ) ) {
										item = l2.Item;
										AssociateCommandWithItem( cmd, item, false );
										if ( ( cmd.Flags & CommandFlags.Executable ) != 0 ) {
											item.ItemClick += new ItemClickEventHandler( CommandProcessor_ItemClick );
											commandWired = true;
										}
									}
								}
							}
						}
					}

					// search existing toolbars and their items for the command
					if ( ( cmd.Location & CommandLocation.ToolBar ) != 0 ) {
						// The toolbar search uses the same matching on the bar from EnsureToolbar,
						// which creates that bar if needed. A handler is not attached here when
						// the menu search already attached one.
						Bar currentBar = EnsureToolbar( cmd.ToolbarName );

						BarItemLink l2 = null;
						foreach ( BarItemLink l2Temp in currentBar.ItemLinks ) {
							l2 = l2Temp;
							if ( ( string.Compare( ExtractName( l2.Caption ), ExtractName( cmd.Name ), true ) == 0 || string.Compare( ExtractName( l2.Item.AccessibleName ), ExtractName( cmd.Name ), true ) == 0 ) && ( !( cmd is ICommandContainer ) || l2.Item is BarSubItem ) ) {
								item = l2.Item;
								AssociateCommandWithItem( cmd, item, false );
								if ( ( cmd.Flags & CommandFlags.Executable ) != 0 && commandWired == false ) {
									item.ItemClick += new ItemClickEventHandler( CommandProcessor_ItemClick );
								}
							}
						}
					}

					// A new item is built only when nothing matched. CreateBarItem already
					// registers it as created and wires its click, so it is not associated again
					// here.
					if ( item == null ) {

						item = CreateBarItem( cmd );

						if ( ( cmd.Location & CommandLocation.ToolBar ) != 0 ) {
							Bar bar = EnsureToolbar( cmd.ToolbarName );
							bar.ItemLinks.Add( item );
						}

						if ( ( cmd.Location & CommandLocation.Menu ) != 0 ) {
							BarItemLink parentMenu = null;
							if ( barManager_.MainMenu != null ) {
								foreach ( BarItemLink menuLink in barManager_.MainMenu.ItemLinks ) {
									// Here the stripped caption is compared to ToolbarName with
									// ==, so letter case must match. EnsureMenu above has usually
									// created the menu already. With no match, the item is added
									// directly to the main menu bar.
									if ( ExtractName( menuLink.Caption ) == cmd.ToolbarName ) {
										parentMenu = menuLink;
										break;
									}
								}

								if ( parentMenu == null ) {
									barManager_.MainMenu.AddItem( item );
								}
								else {
									BarSubItemLink childMenu = parentMenu as BarSubItemLink;
									// If the matching top-level link is not a submenu, nothing is
									// added to it.
									if ( childMenu != null ) {
										BarItemLink addedItem = ( (BarCustomContainerItemLink)childMenu ).Item.ItemLinks.Add( item );
										// Group sets BeginGroup, which starts a new group above
										// this entry.
										if ( ( cmd.UIFlags & CommandUIFlags.Group ) != 0 ) {
											addedItem.BeginGroup = true;
										}
									}
								}
							}
						}
					}

					// process child commands
					if ( cmd is ICommandContainer ) {
						// Children go under the container's item. The cast holds because a
						// container adopts only a submenu, and CreateBarItem makes a BarSubItem.
						ICommandContainer cContainer = (ICommandContainer)cmd;
						foreach ( ICommand child in cContainer.Commands ) {
							ProcessAddRequest( (BarSubItem)item, child );
						}
					}
				}
				else {
					// The preferred parent already has an item. If that item is not a submenu it
					// cannot hold children, so the request is dropped.
					BarItem genericItem = commandItemMap_[cmd.PreferredParent];
					BarSubItem parentItem = genericItem as BarSubItem;
					if ( parentItem == null ) {
						return;
					}

					ProcessAddRequest( parentItem, cmd );
				}
			}

			/// <summary>
			/// Associates the given tool strip item with the command. This will
			/// form the association in both directions so we can easily extract
			/// information as needed.
			/// </summary>
			/// <param name="cmd">The command participating in the relationship.</param>
			/// <param name="rootItem">The tool strip item participating in the relationship.</param>
			/// <param name="created">True if the item was created.</param>
			private void AssociateCommandWithItem( ICommand cmd, BarItem rootItem, bool created ) {
				// One item can serve several commands, so itemCommandMap_ keeps a list of them
				// with no duplicates. commandItemMap_ keeps only the first item a command was
				// linked to; later links are recorded only in the item-to-commands direction.
				List<ICommand> cmds = null;
				if ( itemCommandMap_.ContainsKey( rootItem ) ) {
					cmds = itemCommandMap_[rootItem];
				}
				else {
					cmds = new List<ICommand>();
					itemCommandMap_[rootItem] = cmds;
				}

				if ( cmds.Contains( cmd ) == false ) {
					cmds.Add( cmd );
				}

				if ( commandItemMap_.ContainsKey( cmd ) == false ) {
					commandItemMap_[cmd] = rootItem;
				}

				// Only items built here are marked as created. RemoveCommand and Dispose destroy
				// those and leave adopted items in place.
				if ( created ) {
					if ( createdItems_.Contains( rootItem ) == false ) {
						createdItems_.Add( rootItem );
					}
				}
			}

			/// <summary>
			/// Removes the given command from the UI.
			/// </summary>
			/// <param name="cmd">The command to be removed from the GUI.</param>
			private void RemoveCommand( ICommand cmd ) {
				// Unknown commands are ignored, so removing the same command twice does nothing
				// the second time.
				if ( commandItemMap_.ContainsKey( cmd ) == false ) {
					return;
				}

				BarItem barItem = commandItemMap_[cmd];

				commandItemMap_.Remove( cmd );

				// get the control associated with the command
				if ( barItem != null ) {
					// get mapping from the control to all commands
					List<ICommand> cmds = itemCommandMap_[barItem];

					// if there is some sort of mapping of a control to commands
					if ( cmds != null ) {
						// remove the command
						cmds.Remove( cmd );

						// if there are no more commands associated with the control then
						// disconnect all event handlers 
						if ( cmds.Count == 0 ) {
							barItem.ItemClick -= new DevExpress.XtraBars.ItemClickEventHandler( this.CommandProcessor_ItemClick );
							if ( barItem is BarCheckItem ) {
								( (BarCheckItem)barItem ).CheckedChanged -= new DevExpress.XtraBars.ItemClickEventHandler( CommandProcessor_CheckedChanged );
							}

							// if the control was created by the command processor and
							// there are no more commands associated with it,
							// delete it
							if ( createdItems_.Contains( barItem ) ) {
								// An adopted item stays on its bar with its handlers detached. A
								// created item is dropped from the manager and unlinked
								// everywhere.
								createdItems_.Remove( barItem );

								// remove the item from the parent's control list
								if ( barItem.Manager != null ) {
									barItem.Manager.Items.Remove( barItem );
								}
								// destroy the control
								barItem.Links.Clear();
							}
						}
					}
				}
			}

			/// <summary>
			/// Removes ampersands from the given string.
			/// </summary>
			/// <param name="p">String to be processed.</param>
			/// <returns>Processed string.</returns>
			static private string ExtractName( string p ) {
				// Only the first ampersand is removed, so "Save && &Close" becomes "Save &
				// &Close". Null and empty input both give "", so callers never compare against
				// null.
				if ( string.IsNullOrEmpty( p ) ) {
					return "";
				}

				int ampPosition = p.IndexOf( '&' );

				if ( ampPosition == -1 ) {
					return p;
				}
				else {
					System.Text.StringBuilder sb = new System.Text.StringBuilder( p );
					sb.Remove( ampPosition, 1 );
					return sb.ToString();
				}
			}

			/// <summary>
			/// Creates the associated tool strip item for a command.
			/// </summary>
			/// <param name="cmd">The command to create the item for.</param>
			/// <returns>The created item.</returns>
			private BarItem CreateBarItem( ICommand cmd ) {
				BarItem item = null;
				// Containers and Composite commands become submenus, CheckBox or RadioBox commands
				// become check items, and everything else becomes a large button with its caption
				// hidden on bars.
				if ( ( cmd is ICommandContainer ) || ( cmd.Flags & CommandFlags.Composite ) != 0 ) {
					item = new BarSubItem();
				}
				else {
					if ( ( ( cmd.UIFlags & CommandUIFlags.CheckBox ) != 0 ) || ( ( cmd.UIFlags & CommandUIFlags.RadioBox ) != 0 ) ) {
						BarCheckItem newItem = new BarCheckItem();

						int groupIndex = 0;

						// configure common check items
						if ( cmd.GroupKey != null ) {
							// The group key's hash code is used as the group index, so commands
							// with equal keys share a check group. A key whose hash is zero is
							// treated as no group by the test below.
							groupIndex = cmd.GroupKey.GetHashCode();
							newItem.GroupIndex = groupIndex;
						}

						// check item if necessary
						if ( ( cmd.UIFlags & CommandUIFlags.Checked ) != 0 ) {
							newItem.Manager = barManager_;
							newItem.Checked = true;

							// AllowAllUp is on only around the loop that unchecks another checked
							// item in the same group, and off again afterwards. Only the first
							// such item is cleared, because the loop breaks after it.
							if ( groupIndex != 0 ) {
								newItem.AllowAllUp = true;
								foreach ( BarItem itemTemp in barManager_.Items ) {
									BarCheckItem tsItem = itemTemp as BarCheckItem;
									if ( tsItem != null && tsItem != newItem ) {
										if ( tsItem.GroupIndex == groupIndex ) {
											if ( tsItem.Checked ) {
												tsItem.Checked = false;
												break;
											}
										}
									}
								}
								newItem.AllowAllUp = false;

							}
						}

						if ( ( cmd.Flags & CommandFlags.Executable ) != 0 ) {
							newItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( CommandProcessor_ItemClick );
						}

						item = newItem;
					}
					else {
						// Plain buttons always get the click handler, even without Executable;
						// CommandProcessor_ItemClick then skips commands that lack Executable.
						item = new BarLargeButtonItem();

						( (BarLargeButtonItem)item ).ShowCaptionOnBar = false;

						( (BarLargeButtonItem)item ).ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( CommandProcessor_ItemClick );
					}
				}


				item.Manager = barManager_;
				item.Caption = cmd.Name;
				item.Tag = cmd;

				if ( cmd.Description != null && cmd.Description.Length > 0 ) {
					item.Hint = cmd.Description;
				}

				// Enabled and Visibility start from the command's Disabled and Hidden flags, so a
				// command can be added already greyed or hidden.
				item.Enabled = ( cmd.UIFlags & CommandUIFlags.Disabled ) == 0 ? true : false;

				if ( ( cmd.UIFlags & CommandUIFlags.Hidden ) != 0 ) {
					item.Visibility = BarItemVisibility.Never;
				}
				else {
					item.Visibility = BarItemVisibility.Always;
				}

				item.ItemShortcut = new BarShortcut( cmd.AcceleratorKey );

				// Glyphs are copied only when a large image exists, so a command with just a small
				// image gets no glyph here.
				if ( cmd.LargeEnabledImage != null ) {
					item.LargeGlyph = cmd.LargeEnabledImage;
					item.Glyph = cmd.SmallEnabledImage;

					item.PaintStyle = BarItemPaintStyle.Standard;
				}

				// The final paint style follows the same rule as UpdateCaptionAndHint:
				// CaptionInMenu for NoTitle, otherwise Standard with any image and Caption
				// with none.
				if ( ( cmd.UIFlags & CommandUIFlags.NoTitle ) == 0 ) {
					if ( cmd.SmallEnabledImage != null || cmd.LargeEnabledImage != null ) {
						item.PaintStyle = BarItemPaintStyle.Standard;
					}
					else {
						item.PaintStyle = BarItemPaintStyle.Caption;
					}
				}
				else {
					item.PaintStyle = BarItemPaintStyle.CaptionInMenu;
				}

				// Registering with created set to true is what lets RemoveCommand and Dispose
				// destroy this item later.
				AssociateCommandWithItem( cmd, item, true );

				return item;
			}

			/// <summary>
			/// Handles on-click events for the given command.
			/// </summary>
			/// <param name="sender">The event source.</param>
			/// <param name="e">The event parameters.</param>
			private void CommandProcessor_ItemClick( object sender, ItemClickEventArgs e ) {
				// Running a command can raise requests that change this item's command list.
				// Iterating a copy keeps the loop from failing when that happens.
				BarItem rootItem = e.Item;

				// get corresponding commands
				if ( itemCommandMap_.ContainsKey( rootItem ) ) {
					List<ICommand> actCmds = itemCommandMap_[rootItem];

					if ( actCmds != null ) {
						List<ICommand> tempList = new List<ICommand>();
						tempList.AddRange( actCmds );

						foreach ( ICommand cmd in tempList ) {
							// A command runs only if it is Executable and is not marked Disabled.
							// Execute is always passed null.
							if ( ( cmd.Flags & CommandFlags.Executable ) != 0 && ( cmd.UIFlags & CommandUIFlags.Disabled ) == 0 ) {
								cmd.Execute( null );
							}
						}
					}
				}
			}

			/// <summary>
			/// Handles checked changed events for the given command.
			/// </summary>
			/// <param name="sender">The event source.</param>
			/// <param name="e">The event parameters.</param>
			private void CommandProcessor_CheckedChanged( object sender, ItemClickEventArgs e ) {
				// Unlike the click handler, this walks the live list and does not check the
				// Disabled flag.
				BarItem rootItem = e.Item;

				// get corresponding commands
				if ( itemCommandMap_.ContainsKey( rootItem ) ) {
					List<ICommand> actCmds = itemCommandMap_[rootItem];

					if ( actCmds != null ) {
						foreach ( ICommand cmd in actCmds ) {
							if ( ( cmd.Flags & CommandFlags.Executable ) != 0 ) {
								cmd.Execute( null );
							}
						}
					}
				}
			}

			// *** WARNING: DO NOT CONVERT THIS CODE TO THE EQUIVALENT QUERY.
			// THIS CODE ***MUST*** ADD NEW CONTROLS TO THE BAR OBJECTS
			// IN THE ORDER DICTATED BY THE LIST.

			/// <summary>
			/// Processing entry point for adding a given command to the GUI.
			/// </summary>
			/// <param name="rootItem">Root menu object.</param>
			/// <param name="cmd">Command to be added.</param>
			private void ProcessAddRequest( BarSubItem rootItem, ICommand cmd ) {
				// Searches the submenu's direct links for one whose stripped caption equals the
				// stripped command name, with letter case counting. A container command only
				// adopts a submenu, so a plain item with the same caption is skipped and the
				// search continues.
				BarItem item = null;

				ICommandContainer cmdContainer = cmd as ICommandContainer;

				// Enumerate all child UI elements for this command and see if any
				// are similar to the one being added.
				foreach ( BarItemLink link in ( (BarCustomContainerItem)rootItem ).ItemLinks ) {
					if ( ExtractName( link.Caption ) == ExtractName( cmd.Name ) ) {
						item = link.Item;
						if ( cmdContainer != null ) {
							if ( ( item is BarSubItem ) == false ) {
								item = null;
								continue;
							}
						}

						// The first suitable match is adopted and wired, and the search stops.
						AssociateCommandWithItem( cmd, item, false );

						if ( ( cmd.Flags & CommandFlags.Executable ) != 0 ) {
							item.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( CommandProcessor_ItemClick );
						}

						break;
					}
				}

				if ( item == null ) {
					item = CreateBarItem( cmd );
					if ( ( cmd.Location & CommandLocation.ToolBar ) != 0 ) {
						Bar bar = EnsureToolbar( cmd.ToolbarName );
						bar.ItemLinks.Add( item );
					}
					if ( ( cmd.Location & CommandLocation.Menu ) != 0 ) {
						// The new item is appended at the end of the submenu, so entries appear in
						// the order the container lists them.
						BarItemLink newItem = ( (BarLinkContainerItem)rootItem ).AddItem( item );
						if ( ( cmd.UIFlags & CommandUIFlags.Group ) != 0 ) {
							newItem.BeginGroup = true;
						}
					}
				}

				if ( cmdContainer != null ) {
					foreach ( ICommand child in cmdContainer.Commands ) {
						// Recursion goes into the adopted or created item; created containers are
						// always BarSubItems.
						ProcessAddRequest( (BarSubItem)item, child );
					}
				}
			}

			/// <summary>
			/// Processing entry point for passing DragOver events to interested
			/// commands that are associated with the given tool strip item.
			/// </summary>
			/// <param name="item">Tool strip item that is the recipient of the event.</param>
			/// <param name="eventArgs">DragEvent parameters.</param>
			public void DragOver( BarItem item, DragEventArgs eventArgs ) {
				// Passes the event args, with a null sender, to each dispatch command bound to the
				// item. Items with no commands are ignored, and the Disabled flag is not
				// consulted.
				if ( itemCommandMap_.ContainsKey( item ) ) {
					List<ICommand> actCmds = itemCommandMap_[item];

					if ( actCmds != null ) {
						foreach ( ICommand cmd in actCmds ) {
							if ( ( cmd.Flags & CommandFlags.Executable ) != 0 ) {
								cmd.DragOver( null, eventArgs );
							}
						}
					}
				}
			}

			/// <summary>
			/// Processing entry point for passing DragDrop events to interested
			/// commands that are associated with the given tool strip item.
			/// </summary>
			/// <param name="item">Tool strip item that is the recipient of the event.</param>
			/// <param name="eventArgs">DragEvent parameters.</param>
			public void DragDrop( BarItem item, DragEventArgs eventArgs ) {
				// Routes the drop the same way DragOver does, so the same commands receive it.
				if ( itemCommandMap_.ContainsKey( item ) ) {
					List<ICommand> actCmds = itemCommandMap_[item];

					if ( actCmds != null ) {
						foreach ( ICommand cmd in actCmds ) {
							if ( ( cmd.Flags & CommandFlags.Executable ) != 0 ) {
								cmd.DragDrop( null, eventArgs );
							}
						}
					}
				}
			}

			/// <summary>
			/// The teardown runs only once. When disposing, it detaches from the view and destroys
			/// only the mapped items that were created here, leaving adopted items on their bars.
			/// </summary>
			private void Dispose( bool disposing ) {
				if ( disposed == true )
					return;
				if ( disposing ) {
					if ( view_ != null ) {
						view_.CommandRequested -= new EventHandler<CommandRequestEventArgs>( view_CommandRequested );
					}
					foreach ( BarItem item in commandItemMap_.Values ) {
						if ( createdItems_.Contains( item ) ) {
							createdItems_.Remove( item );

							// remove the item from the parent's control list
							if ( item.Manager != null ) {
								item.Manager.Items.Remove( item );
							}
							// destroy the control
							item.Links.Clear();

						}
					}
					view_ = null;
					barManager_ = null;
				}

				disposed = true;
			}

			public void Dispose() {
				Dispose( true );
				// SuppressFinalize skips the finalizer, which would only set the flag again.
				GC.SuppressFinalize( this );
			}

			/// <summary>
			/// Associates commands with controls.
			/// </summary>
			Dictionary<BarItem, List<ICommand>> itemCommandMap_ = new Dictionary<BarItem, List<ICommand>>();

			/// <summary>
			/// Associates controls with commands.
			/// </summary>
			Dictionary<ICommand, BarItem> commandItemMap_ = new Dictionary<ICommand, BarItem>();

			/// <summary>
			/// Keeps list of all created tool strip items.
			/// </summary>
			List<BarItem> createdItems_ = new List<BarItem>();

			private BarManager barManager_;
			private IView view_;
			/// <summary>
			/// Guards against a second Dispose repeating the teardown.
			/// </summary>
			private bool disposed = false;
		#endregion
	}
}
