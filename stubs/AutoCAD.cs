// Plain stand-in for the AutoCAD .NET API, the host that can't run here: only the members the plug-in calls.
using System.Collections;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Runtime
{
    public class CommandMethodAttribute : Attribute { public CommandMethodAttribute(string globalName) { } }
}
namespace Autodesk.AutoCAD.GraphicsInterface { }
namespace Autodesk.AutoCAD.DatabaseServices.Filters { }
namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor { public void WriteMessage(string message) => Console.Write(message); }
}
namespace Autodesk.AutoCAD.Geometry
{
    public record struct Point3d(double X, double Y, double Z);
    public record struct Vector3d(double X, double Y, double Z);
    public class Plane { }
    public struct Matrix3d
    {
        Vector3d direction;
        // Projection onto the XY plane, the only plane here, along the direction.
        public static Matrix3d Projection(Plane plane, Vector3d direction) => new() { direction = direction };
        internal Point3d Apply(Point3d p) => new(p.X - p.Z * direction.X / direction.Z, p.Y - p.Z * direction.Y / direction.Z, 0);
    }
}
namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document(Database database)
    {
        public Database Database => database;
        public Editor Editor { get; } = new();
        /// <summary>
        /// The returned lock does nothing here, whereas AutoCAD's LockDocument actually locks the
        /// document.
        /// </summary>
        public IDisposable LockDocument() => new DocumentLock();
    }
    public class DocumentLock : IDisposable { public void Dispose() { } }
    public class DocumentCollection { public Document MdiActiveDocument { get; set; } }
}
namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new();
        // No LISP runs here: no function answers.
        public static ResultBuffer Invoke(ResultBuffer args) => null;
    }
}
namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }
    public enum LispDataType { Text, T_atom }
    public record TypedValue(int TypeCode, object Value);
    public class ResultBuffer : List<TypedValue> { public TypedValue[] AsArray() => ToArray(); }
    public class ObjectId
    {
        internal DBObject Object;
        /// <summary>
        /// Opens without any transaction and ignores mode and both flags, whereas AutoCAD needs an
        /// open transaction and honours them.
        /// </summary>
        public DBObject GetObject(OpenMode mode, bool openErased = false, bool forceOpenOnLockedLayers = false) => Object;
    }
    public class Database
    {
        public ObjectId BlockTableId { get; } = new BlockTable().ObjectId;
        public ObjectId LayerTableId { get; } = new LayerTable().ObjectId;
        public TransactionManager TransactionManager { get; } = new();
    }
    public class TransactionManager { public Transaction StartTransaction() => new(); }
    /// <summary>
    /// Commit and Dispose do nothing here, so changes stay whether or not committed, whereas in
    /// AutoCAD disposing an uncommitted transaction undoes them.
    /// </summary>
    public class Transaction : IDisposable { public void AddNewlyCreatedDBObject(DBObject obj, bool add) { } public void Commit() { } public void Dispose() { } }
    public class DBObject
    {
        public ObjectId ObjectId { get; private set; }
        public DBObject() => ObjectId = new() { Object = this };
        // The two objects swap their ids, so the owner's id now opens the new object.
        public void HandOverTo(DBObject newObject, bool keepXData, bool keepExtensionDictionary)
        {
            (ObjectId, newObject.ObjectId) = (newObject.ObjectId, ObjectId);
            ObjectId.Object = this;
            newObject.ObjectId.Object = newObject;
        }
    }
    public class SymbolTable : DBObject, IEnumerable
    {
        readonly List<ObjectId> ids = [];
        public ObjectId Add(DBObject obj) { ids.Add(obj.ObjectId); return obj.ObjectId; }
        public IEnumerator GetEnumerator() => ids.GetEnumerator();
    }
    public class BlockTable : SymbolTable { }
    public class LayerTable : SymbolTable { }
    public class BlockTableRecord : SymbolTable { public ObjectId AppendEntity(Entity entity) => Add(entity); }
    public class LayerTableRecord : DBObject { public bool IsLocked { get; set; } }
    public class Entity : DBObject
    {
        public List<Point3d> Points { get; set; } = [];
        public void TransformBy(Matrix3d transform) => Points = Points.ConvertAll(transform.Apply);
        public Entity GetTransformedCopy(Matrix3d transform) { var copy = (Entity)Activator.CreateInstance(GetType()); copy.Points = Points.ConvertAll(transform.Apply); return copy; }
    }
    public class Curve : Entity { } public class Line : Curve { } public class Region : Entity { } public class Hatch : Entity { }
    public class Mline : Entity { } public class Solid : Entity { } public class BlockReference : Entity { } public class Table : BlockReference { }
    public class Dimension : Entity { } public class DBPoint : Entity { } public class DBText : Entity { } public class AttributeDefinition : DBText { }
    public class MText : Entity { } public class MLeader : Entity { } public class RasterImage : Entity { } public class Wipeout : RasterImage { }
    public class Viewport : Entity { } public class Solid3d : Entity { }
}
