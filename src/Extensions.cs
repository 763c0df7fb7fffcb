/*
 * Adds helpers for opening database objects by id and for toggling layer locks, plus two ways to
 * flatten an entity onto the XY plane. UnlockAllLayers returns just the layers it unlocked, so a
 * caller can pass that array to LockLayers afterwards to restore only those. Flatten either
 * transforms the entity in place, or builds a flattened copy, hands the original's identity to it
 * and registers the copy with the transaction.
 */
using System.Collections;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADExtension
{
    public static class DatabaseExtension
    {
        public static T GetObject<T>(this ObjectId id) where T : DBObject => (T)id.GetObject(OpenMode.ForRead);
        /// <summary>
        /// Ids that open to other types are dropped by OfType instead of failing a cast.
        /// </summary>
        public static IEnumerable<T> GetObjects<T>(this IEnumerable ids, OpenMode mode = OpenMode.ForRead, bool openErased = false, bool forceOpenOnLockedLayers = false) where T : DBObject
            => ids.Cast<ObjectId>().Select(id => id.GetObject(mode, openErased, forceOpenOnLockedLayers)).OfType<T>();
        public static LayerTableRecord[] UnlockAllLayers(this Database db)
        {
            // ToArray captures the locked layers before unlocking, since re-running the lazy Where
            // afterwards would find none locked.
            var locked = db.LayerTableId.GetObject<LayerTable>().GetObjects<LayerTableRecord>(OpenMode.ForWrite).Where(layer => layer.IsLocked).ToArray();
            foreach (var layer in locked) layer.IsLocked = false;
            return locked;
        }
        public static void LockLayers(this Database db, IEnumerable<LayerTableRecord> layers)
        {
            foreach (var layer in layers) layer.IsLocked = true;
        }
    }
}
namespace GeometryExtension
{
    public static class EntityExtension
    {
        /// <summary>
        /// Projects along Z, so X and Y stay and Z becomes 0, e.g. (10, 5, 7) gives (10, 5, 0).
        /// </summary>
        static Matrix3d ToXYPlane => Matrix3d.Projection(new Plane(), new Vector3d(0, 0, 1));
        public static void Flatten(this Entity entity) => entity.TransformBy(ToXYPlane);
        public static void Flatten(this Entity entity, Transaction tr)
        {
            var flat = entity.GetTransformedCopy(ToXYPlane);
            // The copy takes over the original's id before being added to the transaction.
            entity.HandOverTo(flat, true, true);
            tr.AddNewlyCreatedDBObject(flat, true);
        }
    }
}
