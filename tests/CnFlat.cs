/*
 * Builds a drawing with one locked and one unlocked layer and seventeen entity kinds, each with
 * points at Z 5 and 8, then makes it the active document. Checks that the command entry point
 * leaves every point unchanged. Checks that CnFlatten returns 1, zeroes Z on all but Viewport and
 * Solid3d, and leaves each layer's lock as it was.
 */
#:package xunit.v3@4.0.3
#:project ../src/Flatten.csproj
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADExtension;
using LanlaVan.Flatten;
using Xunit;

public class CnFlatTests
{
    /// <summary>
    /// Both points keep X, Y at (1, 2) and (3, 4), so Points(0, 0) is exactly their projection
    /// along Z.
    /// </summary>
    static Point3d[] Points(double z1, double z2) => [new(1, 2, z1), new(3, 4, z2)];

    [Fact]
    public void CnFlatFlattensEachHandledKindBehindTheActivationCheck()
    {
        var db = new Database();
        LayerTableRecord locked = new() { IsLocked = true }, unlocked = new();
        var layers = db.LayerTableId.GetObject<LayerTable>();
        layers.Add(locked);
        layers.Add(unlocked);
        var btr = new BlockTableRecord();
        db.BlockTableId.GetObject<BlockTable>().Add(btr);
        Entity[] entities = [new Line(), new Region(), new Hatch(), new Mline(), new Solid(), new BlockReference(), new Table(), new Dimension(),
            new DBPoint(), new DBText(), new AttributeDefinition(), new MText(), new MLeader(), new RasterImage(), new Wipeout(), new Viewport(), new Solid3d()];
        foreach (var entity in entities) { entity.Points.AddRange(Points(5, 8)); btr.AppendEntity(entity); }
        Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = new Document(db);

        Commands.CnFlattenCmd();
        Assert.All(btr.GetObjects<Entity>(), entity => Assert.Equal(Points(5, 8), entity.Points));

        Assert.Equal(1, Commands.CnFlatten(db));
        // Entities are read through the record's ids, not the array, so a replaced entity is
        // checked through the id it took over.
        Assert.All(btr.GetObjects<Entity>(), entity => Assert.Equal(entity is Viewport or Solid3d ? Points(5, 8) : Points(0, 0), entity.Points));
        Assert.True(locked.IsLocked);
        Assert.False(unlocked.IsLocked);
    }
}
