/*
 * Extends DataGridView into a grid whose DataSource is a DataTable and whose Tag holds the
 * DbDataAdapter for that table, so deletes, pastes and menu edits are saved straight away with the
 * adapter's Update. OnKeyDown handles Delete (removing selected rows or nulling selected cells)
 * and Ctrl+C/Ctrl+V, which run CopyClipboardValue and PasteClipboardValue; the paste path parses
 * tab-separated text with ClipBoardValues and places it from the cell GetStartCell picks.
 * OnMouseDown switches SelectionMode by where the left button lands, builds right-click menus for
 * rows and headers, and snapshots multi-cell selections into SelectionOnMouseDown.
 * CustomDataGridView_CellContentClick uses that snapshot to copy a toggled checkbox value to the
 * other snapshotted cells in its column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace AppBuilder.Controls
{
	/// <summary>
	/// Grid bound to a DataTable, with a DbDataAdapter kept in Tag, that writes deletes,
	/// cleared cells and pastes back to the database. Column 0 is read as a Guid row key
	/// throughout.
	/// </summary>
	public class CustomDataGridView : DataGridView
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Sets paint styles, applies the designer styles and mouse handlers from
		/// InitializeComponent, then wires key, focus and content-click handlers. Built-in
		/// clipboard copy is disabled so Ctrl+C only goes through CopyClipboardValue, and
		/// AllowUserToAddRows is off so no new row is shown.
		/// </summary>
		public CustomDataGridView()
		{
			DoubleBuffered = true;
			this.SetStyle(ControlStyles.ContainerControl | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			InitializeComponent();

			ScrollBars = ScrollBars.Both;
			ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			AllowUserToAddRows = false;
			this.KeyDown += new KeyEventHandler(OnKeyDown);
			this.LostFocus += CustomDataGridView_LostFocus;

			CellContentClick += CustomDataGridView_CellContentClick;


		}

		/// <summary>
		/// Leaving the grid restores row-header selection, the mode the Delete path checks before
		/// removing whole rows; it sets that literal mode, not DefaultSelectionMode.
		/// </summary>
		private void CustomDataGridView_LostFocus(object sender, EventArgs e)
		{
			SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
		}

		/// <summary>
		/// Removes the first row tagged "DELETE" and stops. Removing from Rows while a foreach
		/// walks it would break the enumerator, so the caller calls this once per tagged row
		/// instead of removing them all in one pass.
		/// </summary>
		private void FindRowToErase()
		{
			foreach (DataGridViewRow row in Rows)
			{
				if (row.IsNewRow == false)
				{
					string tagValue = (string) (row.Tag);
					if (tagValue == "DELETE")
					{
						BeginEdit(false);
						Rows.Remove(row);
						CommitEdit(DataGridViewDataErrorContexts.Commit);
						EndEdit();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Mode put back after sorting, when a context menu closes and on ordinary left clicks;
		/// OnMouseDown compares against it before assigning.
		/// </summary>
		public DataGridViewSelectionMode DefaultSelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

		/// <summary>
		/// Handles Delete, Ctrl+C and Ctrl+V. Delete changes the bound DataTable, then saves with
		/// the adapter in Tag and reloads; any exception in these paths lands in the outer catch,
		/// which re-enables the grid and restores the edit mode.
		/// </summary>
		private void OnKeyDown(Object sender, KeyEventArgs e)
		{
			try
			{
				
				if (e.KeyCode == Keys.Delete)
				{
					// With EditProgrammatically only the code's own BeginEdit calls open an
					// editor, so keystrokes can't start edits while rows or cells are being
					// changed.
					EditMode = DataGridViewEditMode.EditProgrammatically;

					// Whole-row deletion needs row-header mode and at least one selected row; any
					// other selection goes to the cell-clearing branch.
					if (SelectionMode == DataGridViewSelectionMode.RowHeaderSelect && SelectedRows.Count > 0)
					{
						foreach (DataGridViewRow row in SelectedRows)
						{
							row.Tag = "DELETE";
						}

						// The count is read once before the loop, since each removal shrinks
						// SelectedRows; three tagged rows mean three calls to FindRowToErase.
						int maxSelectedRows = SelectedRows.Count;
						for (int x = 0; x < maxSelectedRows; x++)
						{
							FindRowToErase();
						}
					}

					else
					{

						// The two lists stay parallel: rows[x] is the key of the row that owns the
						// cell in columns[x]. Cells are found again by key rather than by index, so
						// the key column itself is never cleared.
						List<int> columns = new List<int>();
						List<Guid> rows = new List<Guid>();
						foreach (DataGridViewCell cell in SelectedCells)
						{
							if (cell.ColumnIndex == 0)
							{
								continue;
							}
							rows.Add((Guid)cell.OwningRow.Cells[0].Value);
							columns.Add(cell.ColumnIndex);
						}
						// The grid is disabled while cells are cleared so the user can't change
						// the selection or type meanwhile.
						Enabled = false;
						for (int x = 0; x < rows.Count; x++)
						{
							Guid currentRow = rows[x];
							// Every collected key scans the full row list, and each row whose key
							// matches gets that cell set to DBNull.
							foreach (DataGridViewRow row in Rows)
							{
								if ((Guid)row.Cells[0].Value == currentRow)
								{
									BeginEdit(false);
									row.Cells[columns[x]].Value = DBNull.Value;
									CommitEdit(DataGridViewDataErrorContexts.Commit);
									EndEdit();
								}
							}

						}
						Enabled = true;
					}
					// Pending edits are committed so the removed rows and DBNull values are in the
					// DataTable before Update sends them.
					CommitEdit(DataGridViewDataErrorContexts.Commit);
					EndEdit();
					DbDataAdapter da = (DbDataAdapter)(this.Tag);
					DataTable dt = (DataTable)((DataGridView)sender).DataSource;


					// Update writes the deletions and nulls to the database, then Fill reloads the
					// table so the grid shows what was stored; RefreshGraphs then redraws from it.
					da.Update(dt);
					da.Fill(dt);
					EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
					Program.mainForm.dataTabContents.RefreshGraphs();

				}
				else if (e.Modifiers == (Keys.Control))
				{
					switch (e.KeyCode)
					{
						case Keys.C:
							{
								// The wait cursor is set on both the grid and the application and
								// reset after the copy.
								UseWaitCursor = true;
								Application.UseWaitCursor = true;
								Cursor.Current = Cursors.WaitCursor;
								e.Handled = true;
								try
								{
									CopyClipboardValue(this);
								}
								catch
								{
									MessageBox.Show("Error pasting clipboard values");
								}
								Cursor.Current = Cursors.Default;
								UseWaitCursor = false;
								Application.UseWaitCursor = false;

								break;

							}
						case Keys.V:
							{
									UseWaitCursor = true;
									Application.UseWaitCursor = true;
									Cursor.Current = Cursors.WaitCursor;
									e.Handled = true;

									// DoEvents lets the wait cursor paint before a paste that may
									// take a while.
									Application.DoEvents();
									try
									{
									PasteClipboardValue(this);
								}
								catch
								{
									MessageBox.Show("Error pasting clipboard values");
								}
								// The main form is re-enabled after every paste, whether it
								// succeeded or not.
								Program.mainForm.Enabled = true;

								UseWaitCursor = false;
									Application.UseWaitCursor = false;
									Cursor.Current = Cursors.Default;
									Application.DoEvents();
								
							}
							break;
					}
				}
			}
			catch (Exception ex)
			{
				// Restores Enabled and EditMode so a failure partway through does not leave the
				// grid disabled or locked to programmatic editing.
				Console.WriteLine(ex.ToString());
				Enabled = true;
				EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
				MessageBox.Show("Error deleting values");
			}
		}



		/// <summary>
		/// Builds tab-separated text from the selection: an optional header line, then one line per
		/// row. Without an adapter in Tag nothing is copied.
		/// </summary>
		private void CopyClipboardValue(DataGridView aControl)
		{
			if (Tag == null)
			{
				return;
			}
			StringBuilder lclipboardString = new StringBuilder();

			// A header line appears only when whole columns are selected, ordered as they are
			// displayed rather than by column index.
			var lcols = SelectedColumns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).ToArray();
			for (int i = 0; i < lcols.Length; i++)
			{
				var dataGridViewColumn = lcols[i];
				if (i > 0)
				{
					lclipboardString.Append("\t");
				}
				lclipboardString.Append(dataGridViewColumn.HeaderText);
			}
			if (lcols.Length > 0)
			{
				lclipboardString.Append("\r\n");
			}
			// Cells are sorted by row, then column. Example: A at (row 0, col 1), B at (0, 2), C
			// at (1, 1) produce "A\tB\r\nC".
			var lcells = SelectedCells.Cast<DataGridViewCell>().OrderBy(c => c.RowIndex).ThenBy(c => c.ColumnIndex).ToArray();
			var lLastRow = -1;
			for (int i = 0; i < lcells.Length; i++)
			{
				DataGridViewCell cell = lcells[i];
				if (cell.Visible)
				{
					if (cell.RowIndex != NewRowIndex)
					{
						// A line break is written only when the row changes, never before the
						// first cell.
						if (lLastRow != -1 && lLastRow != cell.RowIndex)
						{
							lclipboardString.Append("\r\n");
						}

						lclipboardString.Append(cell.Value);
						// A tab follows a cell only when the next sorted cell is on the same row,
						// so lines have no trailing tab.
						if ((lcells.Length - 1 > i) && (lcells[i + 1].RowIndex == cell.RowIndex))
						{
							lclipboardString.Append("\t");
						}
						lLastRow = cell.RowIndex;
					}
				}
			}
			// With nothing selected the text is empty, which Clipboard.SetText rejects with an
			// exception that the Ctrl+C handler catches.
			System.Windows.Forms.Clipboard.SetText(lclipboardString.ToString(), TextDataFormat.UnicodeText);
		}

		/// <summary>
		/// Writes clipboard text into the bound DataTable from the top-left selected cell, converts
		/// each value to its column's type, saves through the adapter in Tag, then scrolls so the
		/// last pasted row is visible.
		/// </summary>
		private void PasteClipboardValue(DataGridView aControl)
		{
			if (Tag == null)
			{
				return;
			}
			// Index of the last row fully shown now. Example: first displayed row 10 with 15 rows
			// shown gives 24.
			int originalLastVisibleRow = FirstDisplayedScrollingRowIndex + DisplayedRowCount(false) - 1;
			
			DbDataAdapter da = (DbDataAdapter)Tag;

			DataTable dt = (DataTable)this.DataSource;

			int lCurrentRow = 0;
			int lLastUsedRow = -1;
			DataGridViewCell startCell = null;
			try
			{
				startCell = GetStartCell(aControl);
				Enabled = false;

				// The new row can't take values, so it is deselected when the paste starts on it.
				if (startCell.RowIndex == this.NewRowIndex)
				{
					startCell.OwningRow.Selected = false;
				}


				// Get the dictionary of clipboard values.
				Dictionary<Int32, Dictionary<Int32, string>> lClipboardValue = ClipBoardValues(Clipboard.GetText());


				lCurrentRow = startCell.RowIndex;

				// A one-line clipboard fills every selected cell with the first field of that
				// line, through the cells rather than the DataRow.
				if (lClipboardValue.Count == 1)
				{
					foreach (DataGridViewCell cell in SelectedCells)
					{
						cell.Value = lClipboardValue[0][0];
					}
				}
				else
				{
					// Otherwise clipboard line r and field c go to grid row start+r and column
					// start+c; each line restarts at the start column and the row moves down per
					// line.
					foreach (Int32 lClipBoardRow in lClipboardValue.Keys)
					{
						int lCurrentColumn = startCell.ColumnIndex;
						foreach (Int32 lClipBoardColumn in lClipboardValue[lClipBoardRow].Keys)
						{
							// Targets past the grid's edges are skipped, but the column counter
							// still advances.
							if (lCurrentColumn <= aControl.Columns.Count - 1 && lCurrentRow <= aControl.Rows.Count)
							{
								DataGridViewCell CellToPasteValue = (aControl[lCurrentColumn, lCurrentRow]);
								// A hidden target column is stepped over once, moving the value
								// one column right.
								if (CellToPasteValue.Visible == false)
								{
									lCurrentColumn++;
									CellToPasteValue = (aControl[lCurrentColumn, lCurrentRow]);
								}


								// The grid row's key is resolved to its DataRow with Rows.Find, so
								// the write reaches the right record even when the grid order
								// differs from the table; Find needs a primary key on the table.
								DataRow row = null;
								if(dt.Rows[lCurrentRow][0] != CellToPasteValue.OwningRow.Cells[0].Value )
								{
									row = dt.Rows.Find(CellToPasteValue.OwningRow.Cells[0].Value);
								} else
								{
									row = dt.Rows[lCurrentRow];
								}
								// Values are written to the DataRow, not the cell, so the adapter
								// sees them as changes. A pasted cell is selected and its row
								// noted for scrolling; columns of unlisted types are left
								// unchanged.
								if (CellToPasteValue.ValueType == typeof(Boolean))
								{
									Boolean value = false;
									bool tryParse = Boolean.TryParse(lClipboardValue[lClipBoardRow][lClipBoardColumn], out value);
									if (tryParse)
									{
										row[lCurrentColumn] = value;
									}
									else
									{
										// An unparsable Boolean becomes false, while the other
										// parsed types below become DBNull.
										row[lCurrentColumn] = false;

									}
									CellToPasteValue.Selected = true;
									lLastUsedRow = lCurrentRow;
								}
								else if (CellToPasteValue.ValueType == typeof(String))
								{
									// Strings are stored exactly as they appear in the clipboard
									// field.
									row[lCurrentColumn] = lClipboardValue[lClipBoardRow][lClipBoardColumn];
									CellToPasteValue.Selected = true;
									lLastUsedRow = lCurrentRow;
								}
								else if (CellToPasteValue.ValueType == typeof(Double))
								{
									Double value = 0.0;
									bool tryParse = Double.TryParse(lClipboardValue[lClipBoardRow][lClipBoardColumn], out value);
									if (tryParse)
									{
										row[lCurrentColumn] = value;
									}
									else
									{
										row[lCurrentColumn] = DBNull.Value;
									}
									CellToPasteValue.Selected = true;
									lLastUsedRow = lCurrentRow;
								}
								else if (CellToPasteValue.ValueType == typeof(Int32))
								{
									int value = 0;
									bool tryParse = Int32.TryParse(lClipboardValue[lClipBoardRow][lClipBoardColumn], out value);
									if (tryParse)
									{
										row[lCurrentColumn] = value;
									}
									else
									{
										row[lCurrentColumn] = DBNull.Value;
									}
									CellToPasteValue.Selected = true;
									lLastUsedRow = lCurrentRow;
								}
								else if (CellToPasteValue.ValueType == typeof(DateTime))
								{
									DateTime value = DateTime.MinValue ;
									bool tryParse = DateTime.TryParse(lClipboardValue[lClipBoardRow][lClipBoardColumn], out value);
									if (tryParse)
									{
										row[lCurrentColumn] = value;
									}
									else
									{
										row[lCurrentColumn] = DBNull.Value;
									}
									CellToPasteValue.Selected = true;
									lLastUsedRow = lCurrentRow;
								}
								else if (CellToPasteValue.ValueType == typeof(Guid))
								{
									Guid value = Guid.Empty;
									bool tryParse = Guid.TryParse(lClipboardValue[lClipBoardRow][lClipBoardColumn], out value);
									if (tryParse)
									{
										row[lCurrentColumn] = value;
									}
									else
									{
										row[lCurrentColumn] = DBNull.Value;
									}
									CellToPasteValue.Selected = true;
									lLastUsedRow = lCurrentRow;
								}
							}
							// Advances even when the target was skipped, so clipboard fields and
							// grid columns stay aligned.
							lCurrentColumn++;
						}
						lCurrentRow++;
					}
				}
			}
			catch (Exception ex)
			{
				// Errors with the message "UserNotAllowedToAddRows" are silent; others show a
				// dialog. Values written before the exception are still saved below.
				if (!ex.Message.Equals("UserNotAllowedToAddRows"))
				{
					MessageBox.Show("Error pasting data from clipboard!");
				}
			}

			// AcceptChangesDuringUpdate returns saved rows to Unchanged, so a later Update doesn't
			// send them again.
			da.AcceptChangesDuringUpdate = true;
			da.Update(dt);
			BeginEdit(false);
			CommitEdit(DataGridViewDataErrorContexts.Commit);
			EndEdit();
			Enabled = true;

			// Scrolls by the overshoot: last used row 30 against a last visible row of 24 moves
			// the first displayed row down by 6.
			if (lLastUsedRow > originalLastVisibleRow)
			{
				FirstDisplayedScrollingRowIndex = FirstDisplayedScrollingRowIndex + (lLastUsedRow - originalLastVisibleRow);
			}
			Focus();
			// startCell stays null when nothing was selected.
			if(startCell != null)
			{
				startCell.Selected = true;
			}
		}


		/// <summary>
		/// Returns the top-left corner of the selection's bounding box, or null with nothing
		/// selected. Row and column minimums are taken separately: selected cells at (row 3, col 5)
		/// and (row 7, col 2) give row 3, column 2, a cell that need not itself be selected.
		/// </summary>
		private DataGridViewCell GetStartCell(DataGridView dgView)
		{
			if (dgView.SelectedCells.Count == 0)
			{
				return null;
			}

			int lMinRow = Rows.Count - 1;
			int lMinColumn = this.Columns.Count - 1;

			foreach (DataGridViewCell cell in SelectedCells)
			{
				if (cell.RowIndex < lMinRow)
				{
					lMinRow = cell.RowIndex;
				}
				if (cell.ColumnIndex < lMinColumn)
				{
					lMinColumn = cell.ColumnIndex;
				}
			}

			return dgView[lMinColumn, lMinRow];
		}

		/// <summary>
		/// Parses clipboard text into line index → field index → text. Example: "a\tb\r\nc\td\r\n"
		/// splits on '\r' into "a\tb", "\nc\td" and "\n"; the last is whitespace-only and dropped,
		/// giving {0:{0:"a",1:"b"}, 1:{0:"c",1:"d"}}.
		/// </summary>
		private Dictionary<Int32, Dictionary<Int32, string>> ClipBoardValues(String clipboardValue)
		{
			var copyValues = new Dictionary<Int32, Dictionary<Int32, string>>();

			GC.Collect();
			String[] lArrValue = clipboardValue.Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
			GC.Collect();
			for (int i = 0; i <= lArrValue.Length - 1; i++)
			{
				// Blank lines are skipped without renumbering, so keys can have gaps; the paste
				// loop walks Keys and moves one grid row per key, so a skipped line uses no grid
				// row.
				if (!(lArrValue[i].Trim().Length <= 0))
				{
					copyValues[i] = new Dictionary<Int32, string>();
					String[] lArrData = lArrValue[i].Split('\t');

					if (lArrData.Length == 0)
						copyValues[i][0] = string.Empty;
					else
					{
						for (int j = 0; j <= lArrData.Length - 1; j++)
						{
							// Removes the "\n" left at the start of each line after splitting CRLF
							// text on '\r'.
							copyValues[i][j] = lArrData[j].Replace("\n", "");
						}
					}
				}
			}
			GC.Collect();
			return copyValues;
		}

		/// <summary>
		/// Cells selected when the left button went down on a cell, taken before the click changes
		/// the selection; CustomDataGridView_CellContentClick reads it and then clears it.
		/// </summary>
		public List<DataGridViewCell> SelectionOnMouseDown = new List<DataGridViewCell>();

		/// <summary>
		/// A click on any header clears the snapshot, so a later checkbox click doesn't spread to
		/// stale cells.
		/// </summary>
		private void OnCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex == -1 || e.ColumnIndex == -1)
			{
				SelectionOnMouseDown.Clear();
			}

		}

		/// <summary>
		/// Right button: builds a context menu for a row or for a column/row header. Left button:
		/// picks SelectionMode by the hit area and snapshots a multi-cell selection.
		/// </summary>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			var hitTest = HitTest(e.X, e.Y);
			if (e.Button == MouseButtons.Right)
			{
				// The last column gets no context menu.
				if (hitTest.ColumnIndex == Columns.Count - 1)
				{
					return;
				}
				ToolStripMenuItem duplicateRowsButton;
				ToolStripMenuItem setGraphColorButton;
				ToolStripMenuItem autoSizeColumnButton;
				ToolStripMenuItem sortDescendingStripMenuItem;
				ToolStripMenuItem sortAscendingStripMenuItem;


				ContextMenuStrip Menu = new ContextMenuStrip();
				Menu.Closing += Menu_Closing;

				DataGridViewColumn[] cols;
				// Clicking the row-header area targets every column; clicking a column targets
				// just that one.
				if (hitTest.ColumnIndex == -1)
				{
					cols = Columns.Cast<DataGridViewColumn>().ToArray();
				}
				else
				{
					cols = new DataGridViewColumn[] { Columns[hitTest.ColumnIndex] };
				}
				// Over a row, the menu offers duplicate, graph color and bulk-text items as the
				// selection allows, and the header items below are not added.
				if (hitTest.RowIndex != -1) // mouse pointer is over a row
				{
					this.ContextMenuStrip = null;

					duplicateRowsButton = new ToolStripMenuItem();
					// With no row selected the clicked row is selected first; each selected row
					// with a non-empty Guid key is cloned, then the main form's grid is rebuilt.
					MouseEventHandler duplicateRowsHandler = (aObject, aEventArgs) =>
						{
							if (this.SelectedRows.Count == 0)
							{
								this.Rows[hitTest.RowIndex].Selected = true;
							}

							for (int x = 0; x < this.SelectedRows.Count; x++)
							{
								if (this.SelectedRows[x].Cells[0].ValueType == typeof(Guid) && this.SelectedRows[x].Cells[0].Value != null && (Guid)this.SelectedRows[x].Cells[0].Value != Guid.Empty)
								{
									Database.CloneRecord((Guid)this.SelectedRows[x].Cells[0].Value);
								}
							}
							((Dialogs.MainForm)this.FindForm()).dataTabContents.BuildGrid();
						};
					duplicateRowsButton.Font = DefaultCellStyle.Font;
					duplicateRowsButton.MouseDown += duplicateRowsHandler;
					duplicateRowsButton.Text = "Duplicate Selected Rows";

					// Duplicating is only offered in full-row selection mode.
					if (this.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
					{
						Menu.Items.Add(duplicateRowsButton);
					}


					this.ContextMenuStrip = null;

					setGraphColorButton = new ToolStripMenuItem();
					MouseEventHandler setGraphColorHandler = (aObject, aEventArgs) =>
						{
							Menu.Close();
							Color originalColor = Color.Silver;
							string htmlstr;
							try
							{
								// Column 12 is read as the row's color string; a '#' is added if
								// absent, and a missing or unparsable value leaves Silver as the
								// dialog's starting color.
								htmlstr = (string)Rows[hitTest.RowIndex].Cells[12].Value;
								if (htmlstr.IndexOf("#") == -1)
								{
									htmlstr = "#" + htmlstr;
								}
								originalColor = ColorTranslator.FromHtml(htmlstr);
							}
							catch
							{

							}
							ColorDialog colorDialog = new ColorDialog();
							colorDialog.AllowFullOpen = true;
							colorDialog.ShowHelp = false;
							colorDialog.Color = originalColor;
							if (colorDialog.ShowDialog() == DialogResult.OK)
							{
								var hexColor = Utilities.Colorimetry.ColorSpaceHelper.RGBToHex(colorDialog.Color).Trim();

								// The rows of all selected cells get the chosen color, limited to
								// rows with a non-empty Guid key.
								List<int> RowList = new List<int>();
								foreach (DataGridViewCell cell in SelectedCells)
									RowList.Add(cell.RowIndex);

								var savedEditMode = this.EditMode;
								this.EditMode = DataGridViewEditMode.EditProgrammatically;
								for (int i = 0; i < RowList.Count; i++)
								{
									DataGridViewRow row = this.Rows[RowList[i]];

									if (row.Cells[0].ValueType == typeof(Guid) && row.Cells[0].Value != null && (Guid)row.Cells[0].Value != Guid.Empty)
									{

										((DataRowView)row.DataBoundItem).BeginEdit();
										// The DataRowView BeginEdit/EndEdit pair puts the value
										// into the DataRow so Update sees the change.
										row.Cells[12].Value = hexColor;
										((DataRowView)row.DataBoundItem).EndEdit();
										row.DataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
									}
								}
								// The color is saved only while the grid is enabled.
								if (this.Enabled == true)
								{
									var adapter = (DbDataAdapter)Tag;
									adapter.Update((DataTable)DataSource);
									CommitEdit(DataGridViewDataErrorContexts.CurrentCellChange);
									EndEdit();
								}
								EditMode = savedEditMode;
								Program.mainForm.dataTabContents.RefreshGraphs();
							}
						};
					setGraphColorButton.Font = DefaultCellStyle.Font;
					setGraphColorButton.MouseDown += setGraphColorHandler;
					setGraphColorButton.Text = "Set Graph Color";
					// Whether these items appear depends on the header of the first selected cell
					// only.
					if (this.SelectedCells.Count > 0)
					{
						if (this.SelectedCells[0].OwningColumn.HeaderText.Contains("Graph Color"))
						{
							Menu.Items.Add(setGraphColorButton);
						}
					}

					if (this.SelectedCells.Count > 1)
					{
						if (this.SelectedCells[0].OwningColumn.HeaderText.Contains("Tags") ||
							this.SelectedCells[0].OwningColumn.HeaderText.Contains("Lot") ||
							this.SelectedCells[0].OwningColumn.HeaderText.Contains("Reference Value") ||
							this.SelectedCells[0].OwningColumn.HeaderText.Contains("Predicted Value"))
						{
							ToolStripMenuItem setCellsTextButton = new ToolStripMenuItem();
							MouseEventHandler setCellsTextHandler = (aObject, aEventArgs) =>
							{
								var enterStringDialog = new Dialogs.EnterTextForAllRows();
								enterStringDialog.StartPosition = FormStartPosition.CenterParent;
								// The dialog is pre-filled with the first selected cell's text or
								// number.
								if (this.SelectedCells[0].Value.GetType() == typeof(String) && ((String)this.SelectedCells[0].Value).Length > 0)
								{
									enterStringDialog.txtData.Text = (String)this.SelectedCells[0].Value;
									enterStringDialog.txtData.SelectAll();
								}

								if(this.SelectedCells[0].Value.GetType() == typeof(Double))
								{
									enterStringDialog.txtData.Text = ((Double)(this.SelectedCells[0].Value)).ToString();
									enterStringDialog.txtData.SelectAll();
								}
								if (enterStringDialog.ShowDialog(this) == DialogResult.OK)
								{
									// Only cells whose header matches one of the four names take
									// the text, so other columns in a mixed selection stay
									// unchanged.
									for (int x = 0; x < SelectedCells.Count; x++)
									{
										if (this.SelectedCells[x].OwningColumn.HeaderText.Contains("Tags") ||
											this.SelectedCells[x].OwningColumn.HeaderText.Contains("Lot") ||
											this.SelectedCells[x].OwningColumn.HeaderText.Contains("Reference Value") ||
											this.SelectedCells[x].OwningColumn.HeaderText.Contains("Predicted Value"))
										{
											this.SelectedCells[x].Value = enterStringDialog.txtData.Text;
										}
									}
								}
							};
							setCellsTextButton.Font = DefaultCellStyle.Font;
							setCellsTextButton.MouseDown += setCellsTextHandler;
							setCellsTextButton.Text = "Set Selected Cells Text...";
							Menu.Items.Add(setCellsTextButton);
						}
					}
					// The menu is attached and the method returns, so the header items below are
					// never added for a row.
					this.ContextMenuStrip = Menu;

					return;
				}

				autoSizeColumnButton = new ToolStripMenuItem();
				// Only widens columns: each column grows to its widest cell or header text plus 5
				// pixels, measured in the header font, and is never narrowed.
				MouseEventHandler autoSizeColumnsHandler = (aObject, aEventArgs) =>
					{
						Graphics graphWindow = this.CreateGraphics();
						foreach (DataGridViewRow row in Rows)
						{
							foreach (DataGridViewColumn column in cols)
							{
								SizeF strWidth = graphWindow.MeasureString(row.Cells[column.Index].FormattedValue.ToString(), this.ColumnHeadersDefaultCellStyle.Font);
								if ((strWidth.Width + 5) > column.Width)
								{
									column.Width = (int)(strWidth.Width + 5);
								}
							}
						}
						foreach (DataGridViewColumn column in cols)
						{
							SizeF strWidth = graphWindow.MeasureString(column.HeaderText, ColumnHeadersDefaultCellStyle.Font);
							if ((strWidth.Width + 5) > column.Width)
							{
								column.Width = (int)(strWidth.Width + 5);
							}
						}
						foreach (DataGridViewColumn column in cols)
						{
							SizeF strWidth = graphWindow.MeasureString(column.HeaderText, ColumnHeadersDefaultCellStyle.Font);
							if ((strWidth.Width + 5) > column.Width)
							{
								column.Width = (int)(strWidth.Width + 5);
							}
						}
					};
				autoSizeColumnButton.Font = DefaultCellStyle.Font;
				autoSizeColumnButton.MouseDown += autoSizeColumnsHandler;
				if (hitTest.ColumnIndex == -1)
				{
					autoSizeColumnButton.Text = "Autosize Columns";
				}
				else
				{
					autoSizeColumnButton.Text = "Autosize Column";
				}
				Menu.Items.Add(autoSizeColumnButton);
				// Sort items are only added for a single clicked column.
				if (hitTest.ColumnIndex != -1)
				{
					sortDescendingStripMenuItem = new ToolStripMenuItem("Sort Descending");
					MouseEventHandler mySortDescendingMouseEventHandler = (aObject, aEventArgs) =>
					{
						// Sorting is followed by restoring DefaultSelectionMode.
						Sort(this.Columns[hitTest.ColumnIndex], ListSortDirection.Descending);
						SelectionMode = DefaultSelectionMode;
					};
					sortDescendingStripMenuItem.Font = DefaultCellStyle.Font;
					sortDescendingStripMenuItem.MouseDown += mySortDescendingMouseEventHandler;

					sortAscendingStripMenuItem = new ToolStripMenuItem("Sort Ascending");
					MouseEventHandler mySortAscendingMouseEventHandler = (aObject, aEventArgs) =>
					{
						Sort(this.Columns[hitTest.ColumnIndex], ListSortDirection.Ascending);
						SelectionMode = DefaultSelectionMode;
					};
					sortAscendingStripMenuItem.Font = DefaultCellStyle.Font;
					sortAscendingStripMenuItem.MouseDown += mySortAscendingMouseEventHandler;
					Menu.Items.AddRange(new ToolStripItem[] { sortDescendingStripMenuItem, sortAscendingStripMenuItem });
				}
				this.ContextMenuStrip = Menu;
				// For a single column, switches to full-column selection and selects the cell in
				// row 0 of that column, which selects the column; failures here are ignored.
				if (cols.Length == 1)
				{
					this.SelectionMode = DataGridViewSelectionMode.FullColumnSelect;
					try
					{
						this.ClearSelection(cols[0].Index, 0, true);
					}
					catch
					{

					}
				}



			}
			else
			{
				// A left click on a row header or the top-left corner restores
				// DefaultSelectionMode; SelectionMode is assigned only when it differs.
				if (hitTest.ColumnIndex == -1 && hitTest.RowIndex >= 0 || hitTest.ColumnIndex == -1 && hitTest.RowIndex == -1)
				{
					if (this.SelectionMode != DefaultSelectionMode)
					{
						this.SelectionMode = DefaultSelectionMode;
					}
					return;
				}
				// A left click on a column header switches to column-header selection.
				if (hitTest.RowIndex == -1 && hitTest.ColumnIndex >= 0)
				{
					if (this.SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect)
					{
						this.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
					}
					return;
				}

				if (this.SelectionMode != DefaultSelectionMode)
				{
					this.SelectionMode = DefaultSelectionMode;
				}

				if (hitTest.Type == DataGridViewHitTestType.Cell)
				{
					// With one cell selected the earlier snapshot is kept as it is.
					if (this.SelectedCells.Count == 1)
					{
						return;
					}

					if (hitTest.RowIndex != -1 && hitTest.ColumnIndex != -1)
					{
						SelectionOnMouseDown.Clear();
						foreach (DataGridViewCell cell in this.SelectedCells)
							SelectionOnMouseDown.Add(cell);
					}
				}
			}
		}



		/// <summary>
		/// When a checkbox is clicked, its new value is copied to the other snapshotted cells in
		/// the same Boolean column, then the edit is committed.
		/// </summary>
		private void CustomDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{

			if (e.RowIndex == -1 || e.ColumnIndex == -1)
			{
				return;
			}

			DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];

			if (cell.FormattedValueType == typeof(bool))
			{
				bool value = false;

				// This is the clicked checkbox's new (edited) value. It is copied to the other snapshot
				// cells in the same Boolean column, except the current cell.
				value = (Boolean)cell.EditedFormattedValue;

				System.Console.WriteLine("CurrentCellDirty:" + IsCurrentCellDirty);
				foreach (DataGridViewCell c in SelectionOnMouseDown)
				{
					if (
						(c.ColumnIndex == e.ColumnIndex) &&
						(Rows[c.RowIndex].Cells[c.ColumnIndex].ValueType == typeof(Boolean)) &&
						CurrentCell != c
						)
					{
						c.Value = value;
						Rows[c.RowIndex].Cells[c.ColumnIndex].Value = c.Value;
					}
				}
				// Clearing the snapshot limits it to this one click.
				SelectionOnMouseDown.Clear();
				CommitEdit(DataGridViewDataErrorContexts.Commit);
				EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
			}
		}


		/// <summary>
		/// Closing any context menu puts DefaultSelectionMode back, undoing the full-column mode
		/// set for a single-column menu.
		/// </summary>
		private void Menu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			this.SelectionMode = DefaultSelectionMode;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the header and cell styles (11-point wrapped column headers, 12-point unwrapped
		/// cells) and hooks the CellMouseDown and MouseDown handlers that feed SelectionOnMouseDown
		/// and the context menus.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridViewCellStyle1
			// 
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri Light", 11F);
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			// 
			// dataGridViewCellStyle2
			// 
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri Light", 12F);
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.DefaultCellStyle = dataGridViewCellStyle2;
			// 
			// dataGridViewCellStyle3
			// 
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Calibri Light", 12F);
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.RowTemplate.Height = 33;
			this.Size = new System.Drawing.Size(311, 261);
			this.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnCellMouseDown);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}


	}
}
