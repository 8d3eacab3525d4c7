/*
 * Keeps a block's stored bounds in step with a requested cube and carries the change on to the
 * blocks anchored to it. On a block's first sync it only records the desired bounds. Later, if the
 * cube differs, it works out per-axis growth. When there is growth it first moves the anchored
 * blocks, recursively, and rejects any collision with the desired cube. It then resizes one axis
 * at a time: columns, rows, then parts. When there is no growth it moves the anchored blocks
 * afterwards. Each call ends by binding the block to the worksheet holding the desired minimum
 * point.
 */
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.ExcelCommon;
using Draritix.Producer.ExcelODataModel;
using Draritix.Producer.OfficeCommon;
using Draritix.Producer.Officeproducer;
using Draritix.Producer.VisioCommon;
using Draritix.Producer.Winforms;
using Draritix.Producer.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control;

public partial class Utility : UtilityBase
{
    /// <summary>
    /// Adjusts the block dimensions for the specified cube.
    /// </summary>
    public void AdjustBlockDimensions(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        SystemWorkingContext context,
        ModelCache           modelCache,
        Excel.Workbook       workbook,
        List<iea_blocks_v>   blocks,
        iea_blocks_v         currentBlock,
        Cube                 currentCube,
        Cube                 desiredCube,
        Point3d              desiredStartPoint = null)
    {
        // Each required argument is checked before any block state is touched, and each has its
        // own error code; owner, executionOptions and desiredStartPoint are not checked here.
        if (context is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenuty502",
                "Context cannot be null.");
        }

        if (modelCache is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenuty072",
                "Model cache cannot be null.");
        }

        if (workbook is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenuty073",
                "Workbook cannot be null.");
        }

        if (blocks is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenuty074",
                "Blocks cannot be null.");
        }

        if (currentBlock is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenuty075",
                "Current block cannot be null.");
        }

        if (currentCube is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenuty076",
                "Current cube cannot be null.");
        }

        if (desiredCube is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenuty077",
                "Desired cube cannot be null.");
        }

        // A null blk_has_done_layout counts as not laid out. This branch only records bounds: it
        // does not move anchored blocks, check collisions or set blk_has_done_layout.
        if (!currentBlock.blk_has_done_layout.GetValueOrDefault(false))
        {
            // Initial request.

            DraritixTrace.WriteLine(owner, executionOptions, $"Resizing not necessary for block '{currentBlock.blk_code}' on '{ConvertCubeToExcelRangeLabel(owner, executionOptions, modelCache, workbook, currentCube)}' ({currentCube}), only setting positioning since this is the first sync.");

            // Set anchor to new location.

            currentBlock.blk_current_min_x = desiredCube.MinPoint.X;
            // The six stored coordinates are copied straight from the desired cube, so a later
            // call compares against exactly these values.
            currentBlock.blk_current_min_y = desiredCube.MinPoint.Y;
            currentBlock.blk_current_min_z = desiredCube.MinPoint.Z;

            currentBlock.blk_current_max_x = desiredCube.MaxPoint.X;
            currentBlock.blk_current_max_y = desiredCube.MaxPoint.Y;
            currentBlock.blk_current_max_z = desiredCube.MaxPoint.Z;
        }
        else if (!currentCube.Equals(desiredCube))
        {
            // Second or subsequent request to shift rows.

            DraritixTrace.WriteLine(owner, executionOptions, $"Resizing / moving block '{currentBlock.blk_code}' from '{ConvertCubeToExcelRangeLabel(owner, executionOptions, modelCache, workbook, currentCube)}' ({currentCube}) to '{ConvertCubeToExcelRangeLabel(owner, executionOptions, modelCache, workbook, desiredCube)} ({desiredCube}).");

            // This LINQ query is deferred and is enumerated again at each use: in the growth loop,
            // inside each axis pass and in the move-only loop. It selects only active blocks whose
            // blk_id_anchor_to is this block, in download order.
            var anchoredBlocks =
                blocks
                    .Where(
                        i =>
                            i.blk_active_flag &&
                            i.blk_id_anchor_to == currentBlock.blk_id)
                    .OrderBy(i => i.blk_download_order);

            // Determine number of new rows, columns and sheets.

            var growLength =
                GetGrowLength(
                    currentBlock,
                    currentCube,
                    desiredCube);

            // Only enlargement counts as growth. Shrinking gives a negative length and a pure move
            // gives zero, so both take the move-only path after the axis passes.
            var growthPresent =
                growLength.X > 0 ||
                growLength.Y > 0 ||
                growLength.Z > 0;

            if (growthPresent)
            {
                // N0 formats the growth point with thousands separators and no decimals.
                DraritixTrace.WriteLine(owner, executionOptions, $"Grow length for block '{currentBlock.blk_code}' is {growLength:N0}. Resize other blocks first.");

                // Resize anchored blocks first.

                foreach (var anchoredBlock in anchoredBlocks)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Moving anchored block '{anchoredBlock.blk_code}' from '{currentBlock.blk_code}'.");

                    // The anchored block's present corner is read from the current cube after
                    // GetCubeWithAllAxisAtLeastOne. The move-only loop below reads it from the
                    // plain clone instead.
                    var parentRange =
                        currentCube
                            .GetCubeWithAllAxisAtLeastOne(
                                owner,
                                executionOptions);

                    var currentAnchorPoint =
                        GetCornerPointFromCube(
                            owner,
                            executionOptions,
                            parentRange,
                            anchoredBlock.blk_anchor_to_corner!.Value);

                    // The same corner of the desired cube gives the point the anchored block has
                    // to follow.
                    var desiredAnchorPoint =
                        GetCornerPointFromCube(
                            owner,
                            executionOptions,
                            desiredCube,
                            anchoredBlock.blk_anchor_to_corner!.Value);

                    // The anchored block's own cube is rebuilt from its stored fields, so any
                    // earlier move of that block is included.
                    var anchoredCurrentCube =
                        ConvertBlockToCube(
                            owner,
                            executionOptions,
                            anchoredBlock);

                    // The difference between the two corner points becomes the offset that GetCube
                    // applies to the anchored block's cube.
                    var anchoredGrowth =
                        GetPointForGrowth(
                            owner,
                            executionOptions,
                            currentAnchorPoint,
                            desiredAnchorPoint);

                    // The recursive call handles the anchored block's own anchored blocks and its
                    // own collision check. desiredStartPoint is not passed on to it.
                    AdjustBlockDimensions(
                        owner,
                        executionOptions,
                        context,
                        modelCache,
                        workbook,
                        blocks,
                        anchoredBlock,
                        anchoredCurrentCube,
                        GetCube(
                            owner,
                            executionOptions,
                            anchoredCurrentCube,
                            anchoredGrowth),
                        null
                    );
                }

                // No check anchored block, done in subrequest.

                DraritixTrace.WriteLine(owner, executionOptions, $"Checking for collision between block '{currentBlock.blk_code}' and others.");

                // Anchored blocks are moved before this check, so they are tested at their new
                // positions. Every other block in the list is tested, including inactive ones, but
                // only when growth is present.
                foreach (var verticalBlock in blocks)
                {
                    if (verticalBlock.blk_id != currentBlock.blk_id &&
                        Intersects(
                            owner,
                            executionOptions,
                            verticalBlock,
                            desiredCube))
                    {
                        // The collision is logged at error level before the translated validation
                        // message is thrown.
                        DraritixTrace.WriteLine(owner, executionOptions, $"ERROR: Collision between block '{currentBlock.blk_code}' and '{verticalBlock.blk_code}'.", loggingLevel: LoggingLevel.Error);

                        throw new ValidationException(
                                  owner,
                                  executionOptions,
                                  "itgenuty010",
                                  StringifyFormat
                                      .FormatSafe(
                                          DataContext.Current.Translations.fenladex_collision_when_moving_block,
                                          currentBlock.blk_code,
                                          verticalBlock.blk_code));
                    }
                }
            }

            // A copy: the first axis pass moves the corners of the cube passed in.
            var originalCube = currentCube.Clone(owner, executionOptions);

            // Declaration driven resizing.

            AdjustBlockDimensionOneAxis(
                owner,
                executionOptions,
                context,
                modelCache,
                workbook,
                currentBlock,
                currentCube,
                desiredCube,
                anchoredBlocks,
                blocks,
                desiredStartPoint,
                growLength.X,
                iea_blocks_vBlk_repeat_rows_along.Columns,
                default(iea_blocks_vBlk_repeat_rows_direction)
            );

            // The column pass writes to the block's stored fields, so the cube is rebuilt from the
            // block before the row pass; otherwise the rows would be resized from stale bounds.
            currentCube =
                ConvertBlockToCube(
                    owner,
                    executionOptions,
                    currentBlock);

            // Each pass gets the growth of only its own axis: X with Columns, Y with Rows, Z with
            // Parts. All three use the default repeat direction.
            AdjustBlockDimensionOneAxis(
                owner,
                executionOptions,
                context,
                modelCache,
                workbook,
                currentBlock,
                currentCube,
                desiredCube,
                anchoredBlocks,
                blocks,
                desiredStartPoint,
                growLength.Y,
                iea_blocks_vBlk_repeat_rows_along.Rows,
                default(iea_blocks_vBlk_repeat_rows_direction)
            );

            currentCube =
                ConvertBlockToCube(
                    owner,
                    executionOptions,
                    currentBlock);

            // The third pass works on sheets, using Z growth and Parts, after the cube has been
            // rebuilt from the row pass's results.
            AdjustBlockDimensionOneAxis(
                owner,
                executionOptions,
                context,
                modelCache,
                workbook,
                currentBlock,
                currentCube,
                desiredCube,
                anchoredBlocks,
                blocks,
                desiredStartPoint,
                growLength.Z,
                iea_blocks_vBlk_repeat_rows_along.Parts,
                default(iea_blocks_vBlk_repeat_rows_direction)
            );

            // The current anchor points here come from the cube passed in, not from the cube as it
            // stands after the three axis passes.
            if (!growthPresent)
            {
                // Shift anchored if only moved.

                foreach (var anchoredBlock in anchoredBlocks)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Moving anchored block '{anchoredBlock.blk_code}' from '{currentBlock.blk_code}'.");

                    // Using the clone made before the passes means an anchored block moves by the
                    // same offset as its parent's chosen corner.
                    var currentAnchorPoint =
                        GetCornerPointFromCube(
                            owner,
                            executionOptions,
                            originalCube,
                            anchoredBlock.blk_anchor_to_corner!.Value);

                    var desiredAnchorPoint =
                        GetCornerPointFromCube(
                            owner,
                            executionOptions,
                            desiredCube,
                            anchoredBlock.blk_anchor_to_corner!.Value);

                    // The anchored block's cube is read fresh from its fields, then shifted by the
                    // corner offset and sent through the same recursive path.
                    var anchoredCurrentCube =
                        ConvertBlockToCube(
                            owner,
                            executionOptions,
                            anchoredBlock);

                    var anchoredGrowth =
                        GetPointForGrowth(
                            owner,
                            executionOptions,
                            currentAnchorPoint,
                            desiredAnchorPoint);

                    AdjustBlockDimensions(
                        owner,
                        executionOptions,
                        context,
                        modelCache,
                        workbook,
                        blocks,
                        anchoredBlock,
                        anchoredCurrentCube,
                        GetCube(
                            owner,
                            executionOptions,
                            anchoredCurrentCube,
                            anchoredGrowth),
                        null
                    );
                }
            }
        }
        else
        {
            // When the cubes are equal nothing is moved, but the worksheet binding below still
            // runs.
            DraritixTrace.WriteLine(owner, executionOptions, $"Resizing not necessary for block '{currentBlock.blk_code}' on '{ConvertCubeToExcelRangeLabel(owner, executionOptions, modelCache, workbook, currentCube)}' ({currentCube}).");
        }

        // The sheet is found by turning the desired minimum point into an Excel address and
        // reading that range's worksheet. This runs on every path, including the first sync.
        var anchorShortAddress =
            Utility.Current.ConvertPointToExcelRange(
                owner,
                executionOptions,
                modelCache,
                workbook,
                desiredCube.MinPoint);

        var name =
            Utility
                .Current
                .GetExcelRange(
                    owner,
                    executionOptions,
                    anchorShortAddress)
                .Worksheet
                .Name;

        // The first time a name is seen it is recorded. Every later call must resolve to the same
        // sheet, so a block cannot move between worksheets.
        if (string.IsNullOrEmpty(currentBlock.blk_current_min_z_name))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Associate block with  code '{currentBlock.blk_code}' to the worksheet named '{name}'.");

            currentBlock.blk_current_min_z_name = name;
        }
        else
        {
            // This check runs after the block's fields and its anchored blocks have already been
            // changed above, and the thrown exception does not undo those changes.
            if (currentBlock.blk_current_min_z_name != name)
            {
                throw new DraritixSystemException(
                          owner,
                          executionOptions,
                          "itgenuty646",
                          $"The block with code '{currentBlock.blk_code}' is now located on the worksheet '{name}', but was originally located at '{currentBlock.blk_current_min_z_name}'.");
            }
        }
    }

    /// <summary>
    /// Returns, per axis, the desired extent minus the current extent, using max minus min. For
    /// example, a current Y of 10 to 14 (extent 4) and a desired Y of 10 to 20 (extent 10) give Y =
    /// 6, while moving 10 to 14 over to 30 to 34 gives 0. The block argument does not enter the
    /// result.
    /// </summary>
    private Point3d GetGrowLength(
        iea_blocks_v     block,
        Cube             currentCube,
        Cube             desiredCube)
    {
        return
            new Point3d(
                desiredCube.MaxPoint.X - desiredCube.MinPoint.X - (currentCube.MaxPoint.X - currentCube.MinPoint.X),
                desiredCube.MaxPoint.Y - desiredCube.MinPoint.Y - (currentCube.MaxPoint.Y - currentCube.MinPoint.Y),
                desiredCube.MaxPoint.Z - desiredCube.MinPoint.Z - (currentCube.MaxPoint.Z - currentCube.MinPoint.Z));
    }
}
