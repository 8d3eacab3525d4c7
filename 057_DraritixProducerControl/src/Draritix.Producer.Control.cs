/*
 * Shifts worksheet cells by a signed count along one axis so that a block can grow or shrink while
 * cells belonging to the next block stay where they are. It first finds the free span on one side
 * of the block, which runs up to the sheet edge or to just before the nearest other block in the
 * way. A positive count inserts cells at the start point and then deletes the same number of
 * slices just past that span, which returns everything beyond the span to its original place and
 * drops the span's last slices. A negative count deletes at the start point and then inserts the
 * same number of slices near the span's end. The axis and side come from DetermineRepeatDirection,
 * and cube coordinates become Excel ranges through ConvertCubeToExcelRangeLabel and GetExcelRange.
 * Cells are only inserted or deleted for columns and rows on the Behind side, through
 * InsertExcelRangeWithProblemReporting and DeleteExcelRangeWithProblemReporting.
 */
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
	public partial class Utility : UtilityBase
	{
		/// <summary>
		/// Every reference argument except globalState, executionOptions and modelCache must be
		/// non-null, or a DraritixSystemException is thrown with its own code. blocks is expected
		/// to contain block itself; the match is by reference, not by value. startPoint gives the
		/// first slice on the shifted axis to insert at or delete from. shiftSize is a count of
		/// slices: positive inserts, negative removes, and zero returns before anything else is
		/// done. The workbook is changed in place.
		/// </summary>
		private void ShiftAdjacentCells(GlobalState globalState, ExecutionOptions executionOptions, ModelCache modelCache, Microsoft.Office.Interop.Excel.Workbook workbook, List<iea_blocks_v> blocks, iea_blocks_v block, Cube currentCube, Cube desiredCube, Point3d startPoint, long shiftSize)
		{
			if (workbook == null)
			{
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty086", "Workbook cannot be null.");
			}
			if (blocks == null)
			{
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty087", "Blocks cannot be null.");
			}
			if (block is null)
			{
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty088", "Block cannot be null.");
			}
			if (currentCube == null)
			{
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty089", "Current cube cannot be null.");
			}
			if (desiredCube == null)
			{
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty090", "Desired cube cannot be null.");
			}
			if (startPoint == null)
			{
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty091", "Start point cannot be null.");
			}
			// A zero shift returns before the autofilter reset and before any range work, so
			// nothing in the workbook is touched.
			if (shiftSize == 0L)
			{
				return;
			}
			Microsoft.Office.Interop.Excel.ListObject[] excelTables;
			// excelTables is read only when this returns true, which means the current cube
			// overlaps at least one Excel table.
			if (IntersectsWithExcelTables(globalState, executionOptions, modelCache, workbook, currentCube, out excelTables))
			{
				foreach (Microsoft.Office.Interop.Excel.ListObject excelTable in excelTables)
				{
					if (excelTable.AutoFilter != null)
					{
						// ShowAllData clears the table's filter so that hidden rows are visible
						// again before cells are inserted or deleted. The filters stay cleared
						// afterwards, even if a later step throws.
						excelTable.AutoFilter.ShowAllData();
					}
				}
			}
			// region starts as a copy of the block's current extent. Its two cross axes stay as
			// they are, so every insert and delete below covers the block's width on those axes.
			// Only the shifted axis is widened or narrowed.
			Cube region = currentCube.Clone(globalState, executionOptions);
			iea_blocks_vBlk_repeat_rows_along along;
			iea_blocks_vBlk_repeat_rows_direction direction;
			// along picks the axis (Columns, Rows or Tabs) and direction picks the side. Every
			// later switch repeats this choice, and each default branch throws with its own error
			// code for an unknown axis.
			DetermineRepeatDirection(globalState, executionOptions, currentCube, desiredCube, out along, out direction);
			// Clamping the lower corner keeps the region inside the sheet's numbering before the
			// region is widened toward one side.
			if (region.MinPoint.X < MinColumnNumber)
			{
				region.MinPoint.X = MinColumnNumber;
			}
			if (region.MinPoint.Y < MinRowNumber)
			{
				region.MinPoint.Y = MinRowNumber;
			}
			if (region.MinPoint.Z < MinTabNumber)
			{
				region.MinPoint.Z = MinTabNumber;
			}
			switch (along)
			{
			case iea_blocks_vBlk_repeat_rows_along.Columns:
				// Behind widens the region from the slice just after the block to the last column.
				// For example, a block ending at column 5 gives a region of 6..MaxColumnNumber.
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					region.MinPoint.X = region.MaxPoint.X + 1;
					region.MaxPoint.X = MaxColumnNumber;
				}
				else
				{
					region.MinPoint.X = MinColumnNumber;
					region.MaxPoint.X = region.MinPoint.X - 1;
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Rows:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					region.MinPoint.Y = region.MaxPoint.Y + 1;
					region.MaxPoint.Y = MaxRowNumber;
				}
				else
				{
					region.MinPoint.Y = MinRowNumber;
					region.MaxPoint.Y = region.MinPoint.Y - 1;
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Tabs:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					region.MinPoint.Z = region.MaxPoint.Z + 1;
					region.MaxPoint.Z = MaxTabNumber;
				}
				else
				{
					region.MinPoint.Z = MinTabNumber;
					region.MaxPoint.Z = region.MinPoint.Z - 1;
				}
				break;
			default:
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty092", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", along));
			}
			// Narrows the region so that it stops at the nearest block in the way. After the loop,
			// the region is the free span between this block and that neighbour.
			foreach (iea_blocks_v otherBlock in blocks)
			{
				// Blocks are skipped when they are the block itself or when they do not overlap
				// the current region. Because the region shrinks as the loop runs, a block that is
				// further out may no longer intersect once a nearer one has cut the region.
				if (!ReferenceEquals(otherBlock, block) && Intersects(globalState, executionOptions, otherBlock, region))
				{
					switch (along)
					{
					case iea_blocks_vBlk_repeat_rows_along.Columns:
						if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
						{
							// The bounds are nullable. A null bound makes the comparison false, so
							// a block without a current position leaves the region as it is. For
							// example, with a region of rows 21..1048576 and another block
							// starting at row 60, the region becomes 21..59.
							if (otherBlock.blk_current_min_x < region.MaxPoint.X)
							{
								region.MaxPoint.X = otherBlock.blk_current_min_x.Value - 1;
							}
						}
						else
						{
							// This mirrors the Behind case: the region's lower edge moves to just
							// past the other block's far edge.
							if (otherBlock.blk_current_max_x > region.MinPoint.X)
							{
								region.MinPoint.X = otherBlock.blk_current_max_x.Value + 1;
							}
						}
						break;
					case iea_blocks_vBlk_repeat_rows_along.Rows:
						if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
						{
							if (otherBlock.blk_current_min_y < region.MaxPoint.Y)
							{
								region.MaxPoint.Y = otherBlock.blk_current_min_y.Value - 1;
							}
						}
						else
						{
							if (otherBlock.blk_current_max_y > region.MinPoint.Y)
							{
								region.MinPoint.Y = otherBlock.blk_current_max_y.Value + 1;
							}
						}
						break;
					case iea_blocks_vBlk_repeat_rows_along.Tabs:
						if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
						{
							if (otherBlock.blk_current_min_z < region.MaxPoint.Z)
							{
								region.MaxPoint.Z = otherBlock.blk_current_min_z.Value - 1;
							}
						}
						else
						{
							if (otherBlock.blk_current_max_z > region.MinPoint.Z)
							{
								region.MinPoint.Z = otherBlock.blk_current_max_z.Value + 1;
							}
						}
						break;
					default:
						throw new DraritixSystemException(globalState, executionOptions, "itgenuty093", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", along));
					}
				}
			}
			switch (along)
			{
			case iea_blocks_vBlk_repeat_rows_along.Columns:
				// A neighbour that directly touches the block leaves the region empty. For
				// example, a block ending at row 20 with the next block starting at row 21 gives
				// 21..20. Setting the maximum to the minimum turns this into a single slice, so
				// the cube arithmetic below still produces a valid range.
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					if (region.MinPoint.X > region.MaxPoint.X)
					{
						region.MaxPoint.X = region.MinPoint.X;
					}
				}
				else if (region.MinPoint.X < region.MaxPoint.X)
				{
					region.MinPoint.X = region.MaxPoint.X;
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Rows:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					if (region.MinPoint.Y > region.MaxPoint.Y)
					{
						region.MaxPoint.Y = region.MinPoint.Y;
					}
				}
				else if (region.MinPoint.Y < region.MaxPoint.Y)
				{
					region.MinPoint.Y = region.MaxPoint.Y;
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Tabs:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					if (region.MinPoint.Z > region.MaxPoint.Z)
					{
						region.MaxPoint.Z = region.MinPoint.Z;
					}
				}
				else if (region.MinPoint.Z < region.MaxPoint.Z)
				{
					region.MinPoint.Z = region.MaxPoint.Z;
				}
				break;
			default:
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty220", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", along));
			}
			// The positive path first opens new slices at the start point, which pushes everything
			// after them outward. It then deletes the same count just past the region to pull the
			// cells beyond it back into place.
			if (shiftSize > 0)
			{
				Cube insertCube = region.Clone(globalState, executionOptions);
				Cube shiftedCube = region.Clone(globalState, executionOptions);
				switch (along)
				{
				case iea_blocks_vBlk_repeat_rows_along.Columns:
					if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
					{
						// Example, rows Behind with region 10..100, startPoint.Y 20 and shiftSize
						// 3: insertCube covers rows 20..22, and shiftedCube covers rows 98..100.
						// These are the region's last three rows, which are pushed out of the
						// region by the insert.
						insertCube.MinPoint.X = startPoint.X;
						insertCube.MaxPoint.X = startPoint.X + shiftSize - 1;
						shiftedCube.MinPoint.X = region.MaxPoint.X - shiftSize + 1;
					}
					else
					{
						insertCube.MinPoint.X = startPoint.X;
						insertCube.MaxPoint.X = startPoint.X - shiftSize + 1;
						shiftedCube.MaxPoint.X = region.MinPoint.X + shiftSize - 1;
					}
					break;
				case iea_blocks_vBlk_repeat_rows_along.Rows:
					if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
					{
						insertCube.MinPoint.Y = startPoint.Y;
						insertCube.MaxPoint.Y = startPoint.Y + shiftSize - 1;
						shiftedCube.MinPoint.Y = region.MaxPoint.Y - shiftSize + 1;
					}
					else
					{
						insertCube.MinPoint.Y = startPoint.Y;
						insertCube.MaxPoint.Y = startPoint.Y - shiftSize + 1;
						shiftedCube.MaxPoint.Y = region.MinPoint.Y + shiftSize - 1;
					}
					break;
				case iea_blocks_vBlk_repeat_rows_along.Tabs:
					if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
					{
						insertCube.MinPoint.Z = startPoint.Z;
						insertCube.MaxPoint.Z = startPoint.Z + shiftSize - 1;
						shiftedCube.MinPoint.Z = region.MaxPoint.Z - shiftSize + 1;
					}
					else
					{
						insertCube.MinPoint.Z = startPoint.Z;
						insertCube.MaxPoint.Z = startPoint.Z - shiftSize + 1;
						shiftedCube.MaxPoint.Z = region.MinPoint.Z + shiftSize - 1;
					}
					break;
				default:
					throw new DraritixSystemException(globalState, executionOptions, "itgenuty094", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", along));
				}
				// The tail about to be pushed out of the region is checked before anything is
				// inserted. A ValidationException here leaves the cells unchanged, although any
				// autofilters have already been cleared.
				string shiftedLabel = ConvertCubeToExcelRangeLabel(globalState, executionOptions, modelCache, workbook, shiftedCube);
				Microsoft.Office.Interop.Excel.Range shiftedRange = GetExcelRange(globalState, executionOptions, shiftedLabel);
				if (ContainsBoilerplateText(globalState, executionOptions, workbook, shiftedLabel))
				{
					throw new ValidationException(globalState, executionOptions, "itgenuty281", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_removing_boilerplate_text, block.blk_code, shiftedLabel));
				}
				// Only columns and rows on the Behind side insert cells. Tabs and the other
				// direction fall through, and the sheet is left unchanged for them.
				switch (along)
				{
				case iea_blocks_vBlk_repeat_rows_along.Columns:
					if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
					{
						string insertLabel = ConvertCubeToExcelRangeLabel(globalState, executionOptions, modelCache, workbook, insertCube);
						Microsoft.Office.Interop.Excel.Range insertRange = GetExcelRange(globalState, executionOptions, insertLabel);
						DraritixTrace.WriteLine(globalState, executionOptions, StringifyFormat.FormatSafe("Shifting range '{0}' right in block '{1}'.", insertLabel, block.blk_code), "itgenuct202", null, null, null, null, LoggingLevel.Debug);
						// Inserting shifts the cells to the right, across the same rows as the
						// block, so the neighbour's cells in those rows move by shiftSize as well.
						InsertExcelRangeWithProblemReporting(globalState, executionOptions, insertRange, XlInsertShiftDirection.xlShiftToRight);
					}
					break;
				case iea_blocks_vBlk_repeat_rows_along.Rows:
					if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
					{
						string insertLabel = ConvertCubeToExcelRangeLabel(globalState, executionOptions, modelCache, workbook, insertCube);
						Microsoft.Office.Interop.Excel.Range insertRange = GetExcelRange(globalState, executionOptions, insertLabel);
						DraritixTrace.WriteLine(globalState, executionOptions, StringifyFormat.FormatSafe("Shifting range '{0}' down in block '{1}'.", insertLabel, block.blk_code), "itgenuct203", null, null, null, null, LoggingLevel.Debug);
						InsertExcelRangeWithProblemReporting(globalState, executionOptions, insertRange, XlInsertShiftDirection.xlShiftDown);
					}
					break;
				case iea_blocks_vBlk_repeat_rows_along.Tabs:
					break;
				default:
					throw new DraritixSystemException(globalState, executionOptions, "itgenuty221", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", along));
				}
				// The tail is moved to where the insert pushed it. In the example above, rows
				// 98..100 become rows 101..103.
				switch (along)
				{
				case iea_blocks_vBlk_repeat_rows_along.Columns:
					if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
					{
						shiftedCube.MinPoint.X += shiftSize;
						shiftedCube.MaxPoint.X += shiftSize;
					}
					else
					{
						shiftedCube.MinPoint.X -= shiftSize;
						shiftedCube.MaxPoint.X -= shiftSize;
					}
					break;
				case iea_blocks_vBlk_repeat_rows_along.Rows:
					if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
					{
						shiftedCube.MinPoint.Y += shiftSize;
						shiftedCube.MaxPoint.Y += shiftSize;
					}
					else
					{
						shiftedCube.MinPoint.Y -= shiftSize;
						shiftedCube.MaxPoint.Y -= shiftSize;
					}
					break;
				case iea_blocks_vBlk_repeat_rows_along.Tabs:
					if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
					{
						shiftedCube.MinPoint.Z += shiftSize;
						shiftedCube.MaxPoint.Z += shiftSize;
					}
					else
					{
						shiftedCube.MinPoint.Z -= shiftSize;
						shiftedCube.MaxPoint.Z -= shiftSize;
					}
					break;
				default:
					throw new DraritixSystemException(globalState, executionOptions, "itgenuty222", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", along));
				}
				// When the region reached the last row, column or tab, the moved tail lies past
				// the sheet. No compensating delete is made in that case, and the method returns.
				if (!shiftedCube.IsExcelValidPosition(globalState, executionOptions))
				{
					return;
				}
				// Deleting the moved tail shifts the cells beyond it back by shiftSize. In the
				// example, deleting rows 101..103 upward returns the neighbour to row 101, and the
				// region's old rows 98..100 are gone.
				switch (along)
				{
				case iea_blocks_vBlk_repeat_rows_along.Columns:
					if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
					{
						shiftedLabel = ConvertCubeToExcelRangeLabel(globalState, executionOptions, modelCache, workbook, shiftedCube);
						shiftedRange = GetExcelRange(globalState, executionOptions, shiftedLabel);
						DraritixTrace.WriteLine(globalState, executionOptions, StringifyFormat.FormatSafe("Shifting range '{0}' left in block '{1}'.", shiftedLabel, block.blk_code), "itgenuct204", null, null, null, null, LoggingLevel.Debug);
						DeleteExcelRangeWithProblemReporting(globalState, executionOptions, shiftedRange, Microsoft.Office.Interop.Excel.XlDeleteShiftDirection.xlShiftToLeft);
					}
					break;
				case iea_blocks_vBlk_repeat_rows_along.Rows:
					if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
					{
						shiftedLabel = ConvertCubeToExcelRangeLabel(globalState, executionOptions, modelCache, workbook, shiftedCube);
						shiftedRange = GetExcelRange(globalState, executionOptions, shiftedLabel);
						DraritixTrace.WriteLine(globalState, executionOptions, StringifyFormat.FormatSafe("Shifting range '{0}' up in block '{1}'.", shiftedLabel, block.blk_code), "itgenuct205", null, null, null, null, LoggingLevel.Debug);
						DeleteExcelRangeWithProblemReporting(globalState, executionOptions, shiftedRange, Microsoft.Office.Interop.Excel.XlDeleteShiftDirection.xlShiftUp);
					}
					break;
				case iea_blocks_vBlk_repeat_rows_along.Tabs:
					break;
				default:
					throw new DraritixSystemException(globalState, executionOptions, "itgenuty095", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", along));
				}
				return;
			}
			// From here on, shiftSize holds the positive count of slices to remove.
			shiftSize *= -1;
			Cube removeCube = region.Clone(globalState, executionOptions);
			Cube restoreCube = region.Clone(globalState, executionOptions);
			switch (along)
			{
			case iea_blocks_vBlk_repeat_rows_along.Columns:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					// Example, rows Behind with region 10..100, startPoint.Y 20 and shiftSize 3:
					// removeCube covers rows 20..22. restoreCube covers rows 101..103, the first
					// three rows past the region, and it is moved back later.
					removeCube.MinPoint.X = startPoint.X;
					removeCube.MaxPoint.X = startPoint.X + shiftSize - 1;
					restoreCube.MinPoint.X = region.MaxPoint.X + 1;
					restoreCube.MaxPoint.X = restoreCube.MinPoint.X + shiftSize - 1;
				}
				else
				{
					removeCube.MinPoint.X = startPoint.X;
					removeCube.MaxPoint.X = startPoint.X - shiftSize + 1;
					restoreCube.MaxPoint.X = region.MinPoint.X + shiftSize - 1;
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Rows:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					removeCube.MinPoint.Y = startPoint.Y;
					removeCube.MaxPoint.Y = startPoint.Y + shiftSize - 1;
					restoreCube.MinPoint.Y = region.MaxPoint.Y + 1;
					restoreCube.MaxPoint.Y = restoreCube.MinPoint.Y + shiftSize - 1;
				}
				else
				{
					removeCube.MinPoint.Y = startPoint.Y;
					removeCube.MaxPoint.Y = startPoint.Y - shiftSize + 1;
					restoreCube.MaxPoint.Y = region.MinPoint.Y + shiftSize - 1;
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Tabs:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					removeCube.MinPoint.Z = startPoint.Z;
					removeCube.MaxPoint.Z = startPoint.Z + shiftSize - 1;
					restoreCube.MinPoint.Z = region.MaxPoint.Z + 1;
					restoreCube.MaxPoint.Z = restoreCube.MinPoint.Z + shiftSize - 1;
				}
				else
				{
					removeCube.MinPoint.Z = startPoint.Z;
					removeCube.MaxPoint.Z = startPoint.Z - shiftSize + 1;
					restoreCube.MaxPoint.Z = region.MinPoint.Z + shiftSize - 1;
				}
				break;
			default:
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty096", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", along));
			}
			// Deleting the removed slices pulls everything after them back, including the cells
			// beyond the region. In the example, rows 23..103 move to rows 20..100, so the
			// neighbour that started at row 101 now starts at row 98.
			switch (along)
			{
			case iea_blocks_vBlk_repeat_rows_along.Columns:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					string removeLabel = ConvertCubeToExcelRangeLabel(globalState, executionOptions, modelCache, workbook, removeCube);
					Microsoft.Office.Interop.Excel.Range removeRange = GetExcelRange(globalState, executionOptions, removeLabel);
					DraritixTrace.WriteLine(globalState, executionOptions, StringifyFormat.FormatSafe("Shifting range '{0}' left in block '{1}'.", removeLabel, block.blk_code), "itgenuct206", null, null, null, null, LoggingLevel.Debug);
					DeleteExcelRangeWithProblemReporting(globalState, executionOptions, removeRange, Microsoft.Office.Interop.Excel.XlDeleteShiftDirection.xlShiftToLeft);
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Rows:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					string removeLabel = ConvertCubeToExcelRangeLabel(globalState, executionOptions, modelCache, workbook, removeCube);
					Microsoft.Office.Interop.Excel.Range removeRange = GetExcelRange(globalState, executionOptions, removeLabel);
					DraritixTrace.WriteLine(globalState, executionOptions, StringifyFormat.FormatSafe("Shifting range '{0}' up in block '{1}'.", removeLabel, block.blk_code), "itgenuct207", null, null, null, null, LoggingLevel.Debug);
					DeleteExcelRangeWithProblemReporting(globalState, executionOptions, removeRange, Microsoft.Office.Interop.Excel.XlDeleteShiftDirection.xlShiftUp);
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Tabs:
				break;
			default:
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty097", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", along));
			}
			// The restore cube is moved back by the count so that it lands on the slices where the
			// neighbour now begins. In the example, rows 101..103 become rows 98..100.
			switch (along)
			{
			case iea_blocks_vBlk_repeat_rows_along.Columns:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					restoreCube.MinPoint.X -= shiftSize;
					restoreCube.MaxPoint.X -= shiftSize;
					// When the moved cube would start before the first column, both edges are
					// moved up by the same correction, which keeps the cube's width. For example,
					// a minimum of -1 against a MinColumnNumber of 1 gives a correction of 2.
					if (restoreCube.MinPoint.X < MinColumnNumber)
					{
						long correction = MinColumnNumber - restoreCube.MinPoint.X;
						restoreCube.MinPoint.X += correction;
						restoreCube.MaxPoint.X += correction;
					}
				}
				else
				{
					// For the other direction, only the cube coordinates are changed here; the
					// switch below makes no sheet change for it.
					restoreCube.MinPoint.X += shiftSize;
					restoreCube.MaxPoint.X += shiftSize;
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Rows:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					restoreCube.MinPoint.Y -= shiftSize;
					restoreCube.MaxPoint.Y -= shiftSize;
					if (restoreCube.MinPoint.Y < MinRowNumber)
					{
						long correction = MinRowNumber - restoreCube.MinPoint.Y;
						restoreCube.MinPoint.Y += correction;
						restoreCube.MaxPoint.Y += correction;
					}
				}
				else
				{
					restoreCube.MinPoint.Y += shiftSize;
					restoreCube.MaxPoint.Y += shiftSize;
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Tabs:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					restoreCube.MinPoint.Z -= shiftSize;
					restoreCube.MaxPoint.Z -= shiftSize;
					if (restoreCube.MinPoint.Z < MinTabNumber)
					{
						long correction = MinTabNumber - restoreCube.MinPoint.Z;
						restoreCube.MinPoint.Z += correction;
						restoreCube.MaxPoint.Z += correction;
					}
				}
				else
				{
					restoreCube.MinPoint.Z += shiftSize;
					restoreCube.MaxPoint.Z += shiftSize;
				}
				break;
			default:
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty098", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", along));
			}
			// Inserting at the restore cube pushes the neighbour back to its original position.
			// This leaves empty slices at the end of the region in place of the removed ones.
			switch (along)
			{
			case iea_blocks_vBlk_repeat_rows_along.Columns:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					string restoreLabel = ConvertCubeToExcelRangeLabel(globalState, executionOptions, modelCache, workbook, restoreCube);
					Microsoft.Office.Interop.Excel.Range restoreRange = GetExcelRange(globalState, executionOptions, restoreLabel);
					DraritixTrace.WriteLine(globalState, executionOptions, StringifyFormat.FormatSafe("Shifting range '{0}' right in block '{1}'.", restoreLabel, block.blk_code), "itgenuct208", null, null, null, null, LoggingLevel.Debug);
					InsertExcelRangeWithProblemReporting(globalState, executionOptions, restoreRange, Microsoft.Office.Interop.Excel.XlInsertShiftDirection.xlShiftToRight);
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Rows:
				if (direction == iea_blocks_vBlk_repeat_rows_direction.Behind)
				{
					string restoreLabel = ConvertCubeToExcelRangeLabel(globalState, executionOptions, modelCache, workbook, restoreCube);
					Microsoft.Office.Interop.Excel.Range restoreRange = GetExcelRange(globalState, executionOptions, restoreLabel);
					DraritixTrace.WriteLine(globalState, executionOptions, StringifyFormat.FormatSafe("Shifting range '{0}' down in block '{1}'.", restoreLabel, block.blk_code), "itgenuct209", null, null, null, null, LoggingLevel.Debug);
					// In the example, inserting rows 98..100 downward moves the neighbour from row
					// 98 back to row 101, and rows 98..100 are left blank inside the region.
					InsertExcelRangeWithProblemReporting(globalState, executionOptions, restoreRange, Microsoft.Office.Interop.Excel.XlInsertShiftDirection.xlShiftDown);
				}
				break;
			case iea_blocks_vBlk_repeat_rows_along.Tabs:
				break;
			default:
				throw new DraritixSystemException(globalState, executionOptions, "itgenuty099", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", along));
			}
		}
	}
}
