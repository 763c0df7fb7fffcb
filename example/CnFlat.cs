/*
 * Builds an in-memory drawing holding a sloped line and a 3D solid, makes it the active document,
 * calls the command entry point and then CnFlatten directly, and prints CnFlatten's return value
 * and each entity's points.
 */
#:project ../src/Flatten.csproj
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using CADExtension;
using LanlaVan.Flatten;

// AutoCAD's part: a drawing made the active document.
var db = new Database();
var btr = new BlockTableRecord();
db.BlockTableId.GetObject<BlockTable>().Add(btr);
var line = new Line();
line.Points.AddRange([new(0, 0, 2), new(10, 5, 7)]);
var solid = new Solid3d();
solid.Points.Add(new(1, 1, 3));
btr.AppendEntity(line);
btr.AppendEntity(solid);
Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = new Document(db);

// CnFlat typed: not activated here, so nothing happens.
Commands.CnFlattenCmd();

Console.WriteLine($"Left as they were: {Commands.CnFlatten(db)}");
// The block table record's ids are opened again, so an entity whose id was handed over prints as
// the object that id now opens.
foreach (var entity in btr.GetObjects<Entity>()) Console.WriteLine($"{entity.GetType().Name}: {string.Join(" ", entity.Points)}");
