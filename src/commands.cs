/*
 * Flattens the drawing's entities in the CnFlat command, and runs only after a Lisp check returns
 * T. All block table records are walked in one transaction. Layers are unlocked first, each entity
 * goes to a Flatten extension chosen by its type, and the layers that were locked are locked again
 * before the commit. Entities that match no case are counted, and the count is reported on the
 * command line.
 */
using System;
using System.Linq;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

using GeometryExtension;
using CADExtension;

namespace LanlaVan.Flatten
{
    public class Commands
    {
        [CommandMethod("CnFlat")]
        public static void CnFlattenCmd()
        {
            // The command does nothing and prints nothing when the check fails.
            if(IsActivated())CnFlatten();
        }
        private static void CnFlatten()
        {
            var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;
            var r = CnFlatten(db);
            // r counts the entities left unhandled, so no message appears when every entity was
            // handled.
            if (r > 0) ed.WriteMessage($"\n{r} entités 3d (solides 3d, maillages, etc.) n'ont pas été traitées.");
        }
        public static int CnFlatten(Database db)
        {
            int shapesNotFlattened = 0;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                // Entities on locked layers can't be opened for write, so all layers are unlocked
                // here; the returned set is used later to lock them again.
                var lockedLayers = db.UnlockAllLayers();
                // ToArray builds a fixed list of the entities before any of them is changed.
                foreach (var shape in db.BlockTableId
                                       .GetObject<BlockTable>()
                                       .GetObjects<BlockTableRecord>()
                                       .SelectMany(btr => btr.GetObjects< Entity>(OpenMode.ForWrite, false, true))
                                       .ToArray())
                {
                    // Curve and Dimension are type-tested, so any subclass matches. The other
                    // cases match the exact runtime type name, so subclasses of those types fall
                    // to default.
                    if (shape is Curve)  (shape as Curve).Flatten(tr);
                    else if (shape is Dimension) (shape as Dimension).Flatten();
                    else
                        switch (shape.GetType().Name)
                        {
                            // Viewports are skipped and are not counted as unhandled.
                            case "Viewport": continue;
                            case "DBPoint": (shape as DBPoint).Flatten(); break;
                            case "BlockReference": (shape as BlockReference).Flatten(tr); break;
                            case "Table": (shape as Table).Flatten(); break;
                            case "MText": (shape as MText).Flatten(); break;
                            case "DBText": (shape as DBText).Flatten(); break;
                            // AttributeDefinition derives from DBText, so it uses the DBText
                            // overload, just as Wipeout uses the RasterImage one.
                            case "AttributeDefinition": (shape as DBText).Flatten(); break;
                            case "Region": (shape as Region).Flatten(tr); break;
                            case "Hatch": (shape as Hatch).Flatten(tr); break;
                            case "Mline": (shape as Mline).Flatten(tr); break;
                            case "RasterImage": (shape as RasterImage).Flatten(); break;
                            case "Wipeout": (shape as RasterImage).Flatten(); break;
                            case "Solid": (shape as Solid).Flatten(tr); break;
                            case "MLeader": (shape as MLeader).Flatten(); break;
                            // 3D solids, meshes and any other unlisted types end up here.
                            default: shapesNotFlattened++ ; break;
                        }
                }

                // Locks the layers again before the commit, so the change is saved in the same
                // transaction.
                db.LockLayers(lockedLayers);
                tr.Commit();
            }
            return shapesNotFlattened;
        }
        private static bool IsActivated()
        {
            var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // The document stays locked while the Lisp function is invoked.
            using (doc.LockDocument())
            {
                var args = new ResultBuffer();
                args.Add(new TypedValue((int)LispDataType.Text, "gc:validapp"));
                var result = Autodesk.AutoCAD.ApplicationServices.Core.Application.Invoke(args);
                if (result == null) return false;
                // A null result, nil, or any value other than T returns false.
                return result.AsArray()[0].TypeCode == (short)LispDataType.T_atom;
            }
        }
    }
}
