// Stand-in for xLua's ObjectTranslator (the xLua runtime can't be had here): written from the callers in src/, on KeraLua.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using KeraLua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua
{
    /// <summary>
    /// Moves values between C# and one Lua state. A C# object lives in Lua as a 4-byte userdata
    /// holding its slot in _objects; one userdata per live object (enums: per value) is cached
    /// in a weak table, and its __gc frees the slot. The Push&lt;Type&gt; methods the wraps call
    /// and the list of wraps are the generated part, in src/XLua/Gen.
    /// </summary>
    public partial class ObjectTranslator
    {
        // Set by luaL_error; the trampoline that called the C# function turns it into a Lua error.
        [ThreadStatic] internal static string pendingError;

        // Every C# function handed to Lua, by slot; the trampoline's upvalue is the slot.
        private static readonly List<LuaCSFunction> _functions = new List<LuaCSFunction>();
        private static readonly Dictionary<LuaCSFunction, int> _functionSlots = new Dictionary<LuaCSFunction, int>();
        // Static, so the pointer native Lua holds to it stays valid.
        private static readonly LuaFunction _trampoline = trampoline;

        // The shim wraps each trampoline: it returns the results or raises the error the
        // trampoline reported (ok flag first). helpers.* build the object and class metatables.
        private const string Bootstrap = @"
local find = ...
local error, rawget, rawset, setmetatable, type, tostring = error, rawget, rawset, setmetatable, type, tostring
local H = {}
local function ret(ok, ...)
    if ok then return ... end
    error((...), 0)
end
function H.wrap(raw)
    return function(...) return ret(raw(...)) end
end
find = H.wrap(find)
local paths = setmetatable({}, { __mode = 'k' })
local nsmeta = {}
local root = setmetatable({}, nsmeta)
paths[root] = ''
function H.namespace(path)
    local t = root
    for part in path:gmatch('[^%.]+') do
        local sub = rawget(t, part)
        if sub == nil then
            sub = setmetatable({}, nsmeta)
            paths[sub] = paths[t] == '' and part or paths[t] .. '.' .. part
            rawset(t, part, sub)
        end
        t = sub
    end
    return t
end
nsmeta.__index = function(ns, k)
    if type(k) ~= 'string' then return nil end
    local full = paths[ns] == '' and k or paths[ns] .. '.' .. k
    local r = find(full)
    if r == 1 then return rawget(ns, k) end
    if r == 2 then return H.namespace(full) end
    return nil
end
function H.objmeta(meta, methods, getters, setters, tname)
    meta.__index = function(o, k)
        local m = methods[k]
        if m ~= nil then return m end
        local g = getters[k]
        if g ~= nil then return g(o) end
        return nil
    end
    meta.__newindex = function(o, k, v)
        local s = setters[k]
        if s == nil then error('no writable member ' .. tostring(k) .. ' in ' .. tname, 2) end
        s(o, v)
    end
end
function H.classmeta(cls, meta, getters, setters, fullname)
    meta.__index = function(t, k)
        local g = getters[k]
        if g ~= nil then return g() end
        return nil
    end
    meta.__newindex = function(t, k, v)
        local s = setters[k]
        if s == nil then error('no writable static member ' .. tostring(k) .. ' in ' .. fullname, 2) end
        s(v)
    end
    setmetatable(cls, meta)
    local ns, name = fullname:match('^(.*)%.([^%.]+)$')
    if ns == nil then ns, name = '', fullname end
    rawset(H.namespace(ns), name, cls)
end
function H.get(t, k) return t[k] end
function H.set(t, k, v) t[k] = v end
CS = root
return H
";

        private readonly LuaEnv _env;
        private readonly List<object> _objects = new List<object>();
        private readonly Stack<int> _freeSlots = new Stack<int>();
        private readonly Dictionary<object, int> _slotOf = new Dictionary<object, int>(new SlotComparer());
        private readonly Dictionary<Type, int> _metaRefs = new Dictionary<Type, int>();
        private readonly HashSet<Type> _loadedWraps = new HashSet<Type>();
        private readonly Dictionary<string, Type> _wrappedByName = new Dictionary<string, Type>();
        private int _cacheRef;
        private int _helpersRef;
        private int _gcRef, _eqRef, _tostringRef;

        internal ObjectTranslator(LuaEnv env)
        {
            _env = env;
            foreach (Type t in WrapList.wraps.Keys)
            {
                _wrappedByName[t.FullName] = t;
            }
        }

        internal void init(KeraLua.Lua lua)
        {
            lua.NewTable();
            lua.NewTable();
            lua.PushString("v");
            lua.SetField(-2, "__mode");
            lua.SetMetaTable(-2);
            _cacheRef = lua.Ref(LuaRegistry.Index);

            if (lua.LoadString(Bootstrap, "xlua") != LuaStatus.OK)
            {
                throw new LuaException(lua.ToString(-1, false));
            }
            lua.PushInteger(slotOfFunction(find));
            lua.PushCClosure(_trampoline, 1);
            pcall(lua, 1, 1);
            _helpersRef = lua.Ref(LuaRegistry.Index);
            _gcRef = refFunction(lua, gc);
            _eqRef = refFunction(lua, eq);
            _tostringRef = refFunction(lua, tostring);
        }

        private int refFunction(KeraLua.Lua lua, LuaCSFunction f)
        {
            pushFunction(lua.Handle, f);
            return lua.Ref(LuaRegistry.Index);
        }

        private static int slotOfFunction(LuaCSFunction f)
        {
            lock (_functions)
            {
                int slot;
                if (!_functionSlots.TryGetValue(f, out slot))
                {
                    slot = _functions.Count;
                    _functions.Add(f);
                    _functionSlots[f] = slot;
                }
                return slot;
            }
        }

        /// <summary>
        /// Runs the C# function in upvalue 1. Results go back with true in front; an error from
        /// luaL_error or an exception goes back as false, message (the shim raises it).
        /// </summary>
        private static int trampoline(IntPtr L)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            if (lua == null)
            {
                return 0;
            }
            string saved = pendingError;
            pendingError = null;
            string err = null;
            int n = 0;
            try
            {
                LuaCSFunction f;
                lock (_functions)
                {
                    f = _functions[(int)lua.ToInteger(KeraLua.Lua.UpValueIndex(1))];
                }
                n = f(L);
            }
            catch (Exception e)
            {
                err = "c# exception:" + e;
            }
            if (pendingError != null)
            {
                err = pendingError;
            }
            pendingError = saved;
            if (err != null)
            {
                lua.PushBoolean(false);
                lua.PushString(err);
                return 2;
            }
            n = Math.Max(0, Math.Min(n, lua.GetTop()));
            lua.PushBoolean(true);
            lua.Insert(-(n + 1));
            return n + 1;
        }

        /// <summary>Pushes f as a Lua function whose errors become Lua errors.</summary>
        internal void pushFunction(IntPtr L, LuaCSFunction f)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            pushHelper(lua, "wrap");
            lua.PushInteger(slotOfFunction(f));
            lua.PushCClosure(_trampoline, 1);
            pcall(lua, 1, 1);
        }

        internal void pushHelper(KeraLua.Lua lua, string name)
        {
            lua.RawGetInteger(LuaRegistry.Index, _helpersRef);
            lua.PushString(name);
            lua.RawGet(-2);
            lua.Remove(-2);
        }

        /// <summary>Calls the function below the nargs arguments; a Lua error becomes a LuaException.</summary>
        internal static void pcall(KeraLua.Lua lua, int nargs, int nresults)
        {
            if (lua.PCall(nargs, nresults, 0) != LuaStatus.OK)
            {
                string msg = lua.ToString(-1, false);
                lua.Pop(1);
                throw new LuaException(msg);
            }
        }

        // CS.<path>: 1 when path names a wrapped type (its class table is now registered),
        // 2 when it is a namespace of some wrapped type, nothing otherwise.
        private static int find(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            string path = lua.ToString(1, false);
            Type type;
            if (translator._wrappedByName.TryGetValue(path, out type))
            {
                translator.loadWrap(L, type);
                lua.PushInteger(1);
                return 1;
            }
            foreach (string name in translator._wrappedByName.Keys)
            {
                if (name.StartsWith(path + ".", StringComparison.Ordinal))
                {
                    lua.PushInteger(2);
                    return 1;
                }
            }
            return 0;
        }

        private void loadWrap(IntPtr L, Type type)
        {
            if (_loadedWraps.Add(type))
            {
                WrapList.wraps[type](L);
            }
        }

        public void Push(IntPtr L, object o)
        {
            PushAny(L, o);
        }

        /// <summary>Pushes o as the Lua value for its runtime type: primitives as themselves,
        /// LuaTable as its table, anything else as a C# object.</summary>
        public void PushAny(IntPtr L, object o)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            switch (o)
            {
                case null:
                    lua.PushNil();
                    return;
                case bool b:
                    lua.PushBoolean(b);
                    return;
                case string s:
                    lua.PushString(s);
                    return;
                case LuaTable t:
                    lua.RawGetInteger(LuaRegistry.Index, t.luaReference);
                    return;
                case float or double or decimal:
                    lua.PushNumber(Convert.ToDouble(o));
                    return;
                case sbyte or byte or short or ushort or int or uint or long or ulong or char:
                    lua.PushInteger(Convert.ToInt64(o));
                    return;
            }
            pushObject(L, o);
        }

        internal void pushObject(IntPtr L, object o)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            bool cached = !o.GetType().IsValueType || o is Enum;
            int slot;
            if (cached && _slotOf.TryGetValue(o, out slot))
            {
                lua.RawGetInteger(LuaRegistry.Index, _cacheRef);
                lua.RawGetInteger(-1, slot);
                lua.Remove(-2);
                if (lua.Type(-1) == LuaType.UserData)
                {
                    return;
                }
                lua.Pop(1);
            }
            // A new slot even when the object had one whose userdata is awaiting __gc:
            // that __gc frees only its own slot.
            if (_freeSlots.Count > 0)
            {
                slot = _freeSlots.Pop();
                _objects[slot] = o;
            }
            else
            {
                slot = _objects.Count;
                _objects.Add(o);
            }
            Marshal.WriteInt32(lua.NewUserData(4), slot);
            pushTypeMeta(L, o.GetType());
            lua.SetMetaTable(-2);
            if (cached)
            {
                _slotOf[o] = slot;
                lua.RawGetInteger(LuaRegistry.Index, _cacheRef);
                lua.PushCopy(-2);
                lua.RawSetInteger(-2, slot);
                lua.Pop(1);
            }
        }

        // The metatable of the nearest wrapped type in type's base chain, loading its wrap on
        // first use; a plain one (no members) when none is wrapped.
        private void pushTypeMeta(IntPtr L, Type type)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            int metaRef;
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (!_metaRefs.ContainsKey(t) && WrapList.wraps.ContainsKey(t))
                {
                    loadWrap(L, t);
                }
                if (_metaRefs.TryGetValue(t, out metaRef))
                {
                    lua.RawGetInteger(LuaRegistry.Index, metaRef);
                    return;
                }
            }
            newObjMeta(L);
            lua.NewTable();
            lua.NewTable();
            lua.NewTable();
            setObjMeta(L, type);
            lua.RawGetInteger(LuaRegistry.Index, _metaRefs[type]);
        }

        /// <summary>Pushes a new object metatable with the __gc, __eq and __tostring every C# object has.</summary>
        internal void newObjMeta(IntPtr L)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            lua.NewTable();
            setMetaField(lua, "__gc", _gcRef);
            setMetaField(lua, "__eq", _eqRef);
            setMetaField(lua, "__tostring", _tostringRef);
            lua.PushString("__cs");
            lua.PushBoolean(true);
            lua.RawSet(-3);
        }

        private static void setMetaField(KeraLua.Lua lua, string name, int fnRef)
        {
            lua.PushString(name);
            lua.RawGetInteger(LuaRegistry.Index, fnRef);
            lua.RawSet(-3);
        }

        /// <summary>Finishes the metatable, methods, getters and setters on top, pops them, and
        /// makes the metatable the one for objects of type.</summary>
        internal void setObjMeta(IntPtr L, Type type)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            pushHelper(lua, "objmeta");
            for (int i = 0; i < 4; i++)
            {
                lua.PushCopy(-5);
            }
            lua.PushString(type.FullName);
            pcall(lua, 5, 0);
            lua.Pop(3);
            _metaRefs[type] = lua.Ref(LuaRegistry.Index);
        }

        private static int gc(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            int slot = slotAt(KeraLua.Lua.FromIntPtr(L), 1);
            if (translator == null || slot < 0)
            {
                return 0;
            }
            object o = translator._objects[slot];
            int current;
            if (o != null && translator._slotOf.TryGetValue(o, out current) && current == slot)
            {
                translator._slotOf.Remove(o);
            }
            translator._objects[slot] = null;
            translator._freeSlots.Push(slot);
            return 0;
        }

        private static int eq(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            object a = translator.FastGetCSObj(L, 1), b = translator.FastGetCSObj(L, 2);
            KeraLua.Lua.FromIntPtr(L).PushBoolean(a != null && a.Equals(b));
            return 1;
        }

        private static int tostring(IntPtr L)
        {
            object o = ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
            KeraLua.Lua.FromIntPtr(L).PushString(o == null ? "null" : o.ToString());
            return 1;
        }

        // The object slot of the C# object userdata at index, or -1 if it is none.
        private static int slotAt(KeraLua.Lua lua, int index)
        {
            if (lua.Type(index) != LuaType.UserData || !lua.GetMetaTable(index))
            {
                return -1;
            }
            lua.PushString("__cs");
            lua.RawGet(-2);
            bool ours = lua.ToBoolean(-1);
            lua.Pop(2);
            return ours ? Marshal.ReadInt32(lua.ToUserData(index)) : -1;
        }

        /// <summary>The C# object at index, or null when the value there is no C# object.</summary>
        public object FastGetCSObj(IntPtr L, int index)
        {
            int slot = slotAt(KeraLua.Lua.FromIntPtr(L), index);
            return slot < 0 ? null : _objects[slot];
        }

        /// <summary>The value at index converted to type; throws InvalidCastException when it
        /// can't be.</summary>
        public object GetObject(IntPtr L, int index, Type type)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            object result;
            switch (lua.Type(index))
            {
                case LuaType.None:
                case LuaType.Nil:
                    return type.IsValueType ? Activator.CreateInstance(type) : null;
                case LuaType.Boolean:
                    result = lua.ToBoolean(index);
                    break;
                case LuaType.Number:
                    if (type == typeof(object))
                    {
                        result = lua.IsInteger(index) ? (object)lua.ToInteger(index) : lua.ToNumber(index);
                    }
                    else if (type.IsEnum)
                    {
                        result = Enum.ToObject(type, lua.ToInteger(index));
                    }
                    else if (type.IsPrimitive || type == typeof(decimal))
                    {
                        result = Convert.ChangeType(lua.IsInteger(index) ? (object)lua.ToInteger(index) : lua.ToNumber(index), type);
                    }
                    else
                    {
                        result = lua.ToNumber(index);
                    }
                    break;
                case LuaType.String:
                    result = lua.ToString(index, false);
                    break;
                case LuaType.Table:
                    lua.PushCopy(index);
                    result = new LuaTable(lua.Ref(LuaRegistry.Index), _env);
                    break;
                case LuaType.Function:
                    if (!typeof(Delegate).IsAssignableFrom(type) || type == typeof(Delegate) || type == typeof(MulticastDelegate))
                    {
                        throw new InvalidCastException("a Lua function converts only to a delegate type, not " + type);
                    }
                    lua.PushCopy(index);
                    result = makeDelegate(type, new LuaFunctionRef(lua.Ref(LuaRegistry.Index), _env));
                    break;
                default:
                    result = FastGetCSObj(L, index);
                    break;
            }
            if (result == null || !type.IsInstanceOfType(result))
            {
                throw new InvalidCastException("cannot convert Lua " + lua.TypeName(index) + " to " + type);
            }
            return result;
        }

        public bool Assignable<T>(IntPtr L, int index)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            Type type = typeof(T);
            switch (lua.Type(index))
            {
                case LuaType.None:
                case LuaType.Nil:
                    return !type.IsValueType;
                case LuaType.Boolean:
                    return type.IsAssignableFrom(typeof(bool));
                case LuaType.Number:
                    return type == typeof(object) || type.IsEnum || type.IsPrimitive && type != typeof(bool);
                case LuaType.String:
                    return type.IsAssignableFrom(typeof(string));
                case LuaType.Table:
                    return type.IsAssignableFrom(typeof(LuaTable));
                case LuaType.Function:
                    return typeof(Delegate).IsAssignableFrom(type) && type != typeof(Delegate) && type != typeof(MulticastDelegate);
                default:
                    return FastGetCSObj(L, index) is T;
            }
        }

        /// <summary>The Lua function at index as a T that calls it; null for nil.</summary>
        public T GetDelegate<T>(IntPtr L, int index) where T : class
        {
            return (T)GetObject(L, index, typeof(T));
        }

        private static readonly Dictionary<Type, Func<LuaFunctionRef, Delegate>> _delegateMakers = new Dictionary<Type, Func<LuaFunctionRef, Delegate>>();

        // A delegate of type whose arguments are boxed and passed to fn.call; one compiled maker per type.
        private static Delegate makeDelegate(Type type, LuaFunctionRef fn)
        {
            Func<LuaFunctionRef, Delegate> maker;
            lock (_delegateMakers)
            {
                if (!_delegateMakers.TryGetValue(type, out maker))
                {
                    System.Reflection.MethodInfo invoke = type.GetMethod("Invoke");
                    System.Reflection.ParameterInfo[] infos = invoke.GetParameters();
                    ParameterExpression fnParam = Expression.Parameter(typeof(LuaFunctionRef), "fn");
                    ParameterExpression[] ps = new ParameterExpression[infos.Length];
                    Expression[] boxed = new Expression[infos.Length];
                    for (int i = 0; i < infos.Length; i++)
                    {
                        ps[i] = Expression.Parameter(infos[i].ParameterType, infos[i].Name);
                        boxed[i] = Expression.Convert(ps[i], typeof(object));
                    }
                    Expression body = Expression.Call(fnParam, typeof(LuaFunctionRef).GetMethod("call"),
                        Expression.NewArrayInit(typeof(object), boxed), Expression.Constant(invoke.ReturnType, typeof(Type)));
                    if (invoke.ReturnType != typeof(void))
                    {
                        body = Expression.Convert(body, invoke.ReturnType);
                    }
                    maker = Expression.Lambda<Func<LuaFunctionRef, Delegate>>(Expression.Lambda(type, body, ps), fnParam).Compile();
                    _delegateMakers[type] = maker;
                }
            }
            return maker(fn);
        }

        // Objects match by reference, except value types (enums) which match by value.
        private class SlotComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b)
            {
                return a.GetType().IsValueType ? a.Equals(b) : ReferenceEquals(a, b);
            }

            public int GetHashCode(object o)
            {
                return o.GetType().IsValueType ? o.GetHashCode() : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
            }
        }
    }

    /// <summary>A registry reference to a Lua function that C# calls through the LuaEnv.</summary>
    internal class LuaFunctionRef : LuaBase
    {
        internal LuaFunctionRef(int reference, LuaEnv env) : base(reference, env)
        {
        }

        public object call(object[] args, Type returnType)
        {
            KeraLua.Lua lua = luaEnv.L;
            int top = lua.GetTop();
            try
            {
                lua.RawGetInteger(LuaRegistry.Index, luaReference);
                foreach (object arg in args)
                {
                    luaEnv.translator.PushAny(lua.Handle, arg);
                }
                bool hasResult = returnType != typeof(void);
                ObjectTranslator.pcall(lua, args.Length, hasResult ? 1 : 0);
                return hasResult ? luaEnv.translator.GetObject(lua.Handle, -1, returnType) : null;
            }
            finally
            {
                lua.SetTop(top);
            }
        }
    }
}
