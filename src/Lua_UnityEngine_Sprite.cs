/// <summary>
/// Exposes UnityEngine.Sprite to Lua scripts through static callbacks. Each callback takes the Lua
/// state pointer, reads its arguments from that state, calls the Sprite API and pushes the results
/// back. Every callback follows one protocol: on success it pushes true and then any result, and
/// returns how many values it pushed; on any exception it returns whatever LuaObject.error gives
/// back for that state and exception. Create_s picks a Sprite.Create overload by argument count,
/// OverrideGeometry replaces a sprite's mesh, and the get_ callbacks read properties. reg must run
/// against a state before scripts can reach any of this, since it builds the type table that binds
/// these callbacks, the constructor and the UnityEngine.Object parent.
/// </summary>
public class Lua_UnityEngine_Sprite : com.tencent.pandora.LuaObject {
    public Lua_UnityEngine_Sprite() {
    }
    /// <summary>
    /// Lua-side constructor, bound by reg through createTypeMetatable rather than addMember. It
    /// builds a Sprite with the parameterless constructor and ignores any arguments on the stack.
    /// It returns 2 because it pushes two values: the success flag and the new object.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int constructor(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = new UnityEngine.Sprite();
            // The leading true is the success flag that every callback in this class pushes before
            // its payload. Lua callers therefore receive a status first and the value second.
            com.tencent.pandora.LuaObject.pushValue(l, true);
            // Casting to UnityEngine.Object selects the pushValue overload for engine objects
            // instead of the plain object one. The same cast is used in Create_s and in the
            // texture getters.
            com.tencent.pandora.LuaObject.pushValue(l, (UnityEngine.Object)sprite);
            result = 2;
        } catch (System.Exception exception) {
            // Any exception, including one thrown by the Sprite constructor itself, is routed
            // here. The value LuaObject.error returns becomes the result count, so the stack
            // contents on failure are decided there.
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    /// <summary>
    /// Replaces the sprite's mesh data with a vertex array and a triangle index array taken from
    /// Lua. Only the success flag is pushed, so the count is 1, not 2.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int OverrideGeometry(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        UnityEngine.Vector2[] vertices;
        ushort[] triangles;
        int result;
        try {
            // checkSelf resolves the receiver for this call; a failure there lands in the catch
            // block. The explicit arguments are then read from slots 2 and 3, which follow the
            // receiver.
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.checkArray<UnityEngine.Vector2>(l, 2, out vertices);
            // Triangle indices are read as ushort, matching the element type
            // Sprite.OverrideGeometry takes. Each consecutive three entries index into the
            // vertices array read just above.
            com.tencent.pandora.LuaObject.checkArray<ushort>(l, 3, out triangles);
            // Argument checking happens entirely in the engine call; nothing in this method checks
            // array lengths or index ranges. Any exception thrown there reaches LuaObject.error.
            sprite.OverrideGeometry(vertices, triangles);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            result = 1;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    /// <summary>
    /// Static factory that dispatches on the number of Lua arguments, from 3 up to 7. It maps that
    /// count onto the matching Sprite.Create overload, and each extra argument adds one trailing
    /// parameter. Because there is no receiver, arguments start at slot 1.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int Create_s(System.IntPtr l) {
        int argc;
        try {
            // argc is the value pua_gettop reports for this call, and each branch below assumes it
            // equals the number of arguments passed. For example, a call with texture, rect, pivot
            // and 100 yields argc 4 and takes the four-argument branch.
            argc = com.tencent.pandora.LuaDLL.pua_gettop(l);
            if (argc == 3) {
                UnityEngine.Texture2D texture;
                // The value-type locals are initialized with default because they are passed by
                // ref, and C# requires ref arguments to be definitely assigned. The checks then
                // overwrite them from the stack.
                UnityEngine.Rect rect = default(UnityEngine.Rect);
                UnityEngine.Vector2 pivot = default(UnityEngine.Vector2);
                UnityEngine.Sprite sprite;
                com.tencent.pandora.LuaObject.checkType<UnityEngine.Texture2D>(l, 1, out texture);
                // Rect goes through checkValueType, while pivot on the next line uses the ref
                // overload of checkType. The two helpers are not interchangeable here without
                // knowing how each converts its slot.
                com.tencent.pandora.LuaObject.checkValueType<UnityEngine.Rect>(l, 2, ref rect);
                com.tencent.pandora.LuaObject.checkType(l, 3, ref pivot);
                sprite = UnityEngine.Sprite.Create(texture, rect, pivot);
                com.tencent.pandora.LuaObject.pushValue(l, true);
                com.tencent.pandora.LuaObject.pushValue(l, (UnityEngine.Object)sprite);
                return 2;
            }
            // Four arguments add pixelsPerUnit at slot 4, read as a float. Slots 1 to 3 are read
            // exactly as in the three-argument branch.
            if (argc == 4) {
                UnityEngine.Texture2D texture;
                UnityEngine.Rect rect = default(UnityEngine.Rect);
                UnityEngine.Vector2 pivot = default(UnityEngine.Vector2);
                float pixelsPerUnit;
                UnityEngine.Sprite sprite;
                com.tencent.pandora.LuaObject.checkType<UnityEngine.Texture2D>(l, 1, out texture);
                com.tencent.pandora.LuaObject.checkValueType<UnityEngine.Rect>(l, 2, ref rect);
                com.tencent.pandora.LuaObject.checkType(l, 3, ref pivot);
                com.tencent.pandora.LuaObject.checkType(l, 4, out pixelsPerUnit);
                sprite = UnityEngine.Sprite.Create(texture, rect, pivot, pixelsPerUnit);
                com.tencent.pandora.LuaObject.pushValue(l, true);
                com.tencent.pandora.LuaObject.pushValue(l, (UnityEngine.Object)sprite);
                return 2;
            }
            // Five arguments add extrude at slot 5, read into a uint. The shorter branches call
            // overloads that leave extrude to the engine.
            if (argc == 5) {
                UnityEngine.Texture2D texture;
                UnityEngine.Rect rect = default(UnityEngine.Rect);
                UnityEngine.Vector2 pivot = default(UnityEngine.Vector2);
                float pixelsPerUnit;
                uint extrude;
                UnityEngine.Sprite sprite;
                com.tencent.pandora.LuaObject.checkType<UnityEngine.Texture2D>(l, 1, out texture);
                com.tencent.pandora.LuaObject.checkValueType<UnityEngine.Rect>(l, 2, ref rect);
                com.tencent.pandora.LuaObject.checkType(l, 3, ref pivot);
                com.tencent.pandora.LuaObject.checkType(l, 4, out pixelsPerUnit);
                com.tencent.pandora.LuaObject.checkType(l, 5, out extrude);
                sprite = UnityEngine.Sprite.Create(texture, rect, pivot, pixelsPerUnit, extrude);
                com.tencent.pandora.LuaObject.pushValue(l, true);
                com.tencent.pandora.LuaObject.pushValue(l, (UnityEngine.Object)sprite);
                return 2;
            }
            // Six arguments add the mesh type at slot 6. checkEnum fills a SpriteMeshType, so the
            // Lua value must convert to that enum.
            if (argc == 6) {
                UnityEngine.Texture2D texture;
                UnityEngine.Rect rect = default(UnityEngine.Rect);
                UnityEngine.Vector2 pivot = default(UnityEngine.Vector2);
                float pixelsPerUnit;
                uint extrude;
                UnityEngine.SpriteMeshType meshType = default(UnityEngine.SpriteMeshType);
                UnityEngine.Sprite sprite;
                com.tencent.pandora.LuaObject.checkType<UnityEngine.Texture2D>(l, 1, out texture);
                com.tencent.pandora.LuaObject.checkValueType<UnityEngine.Rect>(l, 2, ref rect);
                com.tencent.pandora.LuaObject.checkType(l, 3, ref pivot);
                com.tencent.pandora.LuaObject.checkType(l, 4, out pixelsPerUnit);
                com.tencent.pandora.LuaObject.checkType(l, 5, out extrude);
                com.tencent.pandora.LuaObject.checkEnum<UnityEngine.SpriteMeshType>(l, 6, ref meshType);
                sprite = UnityEngine.Sprite.Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType);
                com.tencent.pandora.LuaObject.pushValue(l, true);
                com.tencent.pandora.LuaObject.pushValue(l, (UnityEngine.Object)sprite);
                return 2;
            }
            // Seven arguments add the border at slot 7 as a Vector4. This is the longest overload
            // handled; a call with 8 or more arguments falls through to the no-match reply.
            if (argc == 7) {
                UnityEngine.Texture2D texture;
                UnityEngine.Rect rect = default(UnityEngine.Rect);
                UnityEngine.Vector2 pivot = default(UnityEngine.Vector2);
                float pixelsPerUnit;
                uint extrude;
                UnityEngine.SpriteMeshType meshType = default(UnityEngine.SpriteMeshType);
                UnityEngine.Vector4 border = default(UnityEngine.Vector4);
                UnityEngine.Sprite sprite;
                com.tencent.pandora.LuaObject.checkType<UnityEngine.Texture2D>(l, 1, out texture);
                com.tencent.pandora.LuaObject.checkValueType<UnityEngine.Rect>(l, 2, ref rect);
                com.tencent.pandora.LuaObject.checkType(l, 3, ref pivot);
                com.tencent.pandora.LuaObject.checkType(l, 4, out pixelsPerUnit);
                com.tencent.pandora.LuaObject.checkType(l, 5, out extrude);
                com.tencent.pandora.LuaObject.checkEnum<UnityEngine.SpriteMeshType>(l, 6, ref meshType);
                com.tencent.pandora.LuaObject.checkType(l, 7, ref border);
                sprite = UnityEngine.Sprite.Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, border);
                com.tencent.pandora.LuaObject.pushValue(l, true);
                com.tencent.pandora.LuaObject.pushValue(l, (UnityEngine.Object)sprite);
                return 2;
            }
            // A count outside 3 to 7 does not throw. Instead it returns false plus a message
            // string, so Lua callers must check the first value. For example, Create_s(tex, rect)
            // gives argc 2 and reaches this path.
            com.tencent.pandora.LuaObject.pushValue(l, false);
            com.tencent.pandora.LuaDLL.pua_pushstring(l, "No matched override function to call");
            return 2;
        } catch (System.Exception exception) {
            // Type mismatches raised by the check helpers in any branch end up here. This differs
            // from an unmatched argument count, which is reported through the false-and-message
            // reply above.
            return com.tencent.pandora.LuaObject.error(l, exception);
        }
    }
    /// <summary>
    /// Property getter; like the other get_ callbacks it pushes true and the value and returns 2.
    /// reg registers it with a null setter, so the property cannot be assigned from Lua.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_bounds(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            // Bounds is a struct, and casting it to object makes pushValue use the general object
            // overload. get_rect and get_textureRect box their Rect values the same way.
            com.tencent.pandora.LuaObject.pushValue(l, (object)sprite.bounds);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_rect(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, (object)sprite.rect);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_pixelsPerUnit(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            // pixelsPerUnit is a float pushed without a cast, so overload resolution picks a
            // numeric pushValue. The same applies to textureRectOffset, packed, pivot and border
            // below.
            com.tencent.pandora.LuaObject.pushValue(l, sprite.pixelsPerUnit);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_texture(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            // The texture is cast to UnityEngine.Object like the sprite in the constructor.
            // Whatever sprite.texture returns, including a null reference, is passed straight to
            // pushValue.
            com.tencent.pandora.LuaObject.pushValue(l, (UnityEngine.Object)sprite.texture);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_associatedAlphaSplitTexture(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            // Read exactly like the texture getter; the alpha split texture goes through the same
            // UnityEngine.Object overload.
            com.tencent.pandora.LuaObject.pushValue(l, (UnityEngine.Object)sprite.associatedAlphaSplitTexture);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_textureRect(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, (object)sprite.textureRect);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_textureRectOffset(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, sprite.textureRectOffset);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_packed(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, sprite.packed);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_packingMode(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            // Enum properties are cast to int and sent through pushEnum, so Lua receives the
            // numeric value of SpriteMeshType-style enums rather than an object.
            // get_packingRotation does the same.
            com.tencent.pandora.LuaObject.pushEnum(l, (int)sprite.packingMode);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_packingRotation(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushEnum(l, (int)sprite.packingRotation);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_pivot(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, sprite.pivot);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_border(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, sprite.border);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_vertices(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            // Arrays are cast to System.Array to select the array overload of pushValue. Each read
            // of sprite.vertices hands the result of that property read to Lua; get_triangles and
            // get_uv follow the same pattern.
            com.tencent.pandora.LuaObject.pushValue(l, (System.Array)sprite.vertices);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_triangles(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, (System.Array)sprite.triangles);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    [com.tencent.pandora.MonoPInvokeCallbackAttribute(typeof(com.tencent.pandora.LuaCSFunction))]
    public static int get_uv(System.IntPtr l) {
        UnityEngine.Sprite sprite;
        int result;
        try {
            sprite = (UnityEngine.Sprite)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, (System.Array)sprite.uv);
            result = 2;
        } catch (System.Exception exception) {
            result = com.tencent.pandora.LuaObject.error(l, exception);
        }
        return result;
    }
    /// <summary>
    /// Builds the Lua binding for UnityEngine.Sprite on the given state. The order matters:
    /// getTypeTable opens the table, the addMember calls fill it, and createTypeMetatable closes it
    /// with the constructor and the parent type.
    /// </summary>
    public static void reg(System.IntPtr l) {
        com.tencent.pandora.LuaObject.getTypeTable(l, "UnityEngine.Sprite");
        // Methods are added without an explicit name, unlike the properties below, so their Lua
        // names come from how addMember treats the delegate.
        com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(OverrideGeometry));
        com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(Create_s));
        // Each property entry passes a getter and a null setter, making every listed property
        // read-only from Lua. The trailing true is passed identically for all fifteen properties.
        com.tencent.pandora.LuaObject.addMember(l, "bounds", new com.tencent.pandora.LuaCSFunction(get_bounds), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "rect", new com.tencent.pandora.LuaCSFunction(get_rect), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "pixelsPerUnit", new com.tencent.pandora.LuaCSFunction(get_pixelsPerUnit), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "texture", new com.tencent.pandora.LuaCSFunction(get_texture), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "associatedAlphaSplitTexture", new com.tencent.pandora.LuaCSFunction(get_associatedAlphaSplitTexture), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "textureRect", new com.tencent.pandora.LuaCSFunction(get_textureRect), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "textureRectOffset", new com.tencent.pandora.LuaCSFunction(get_textureRectOffset), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "packed", new com.tencent.pandora.LuaCSFunction(get_packed), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "packingMode", new com.tencent.pandora.LuaCSFunction(get_packingMode), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "packingRotation", new com.tencent.pandora.LuaCSFunction(get_packingRotation), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "pivot", new com.tencent.pandora.LuaCSFunction(get_pivot), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "border", new com.tencent.pandora.LuaCSFunction(get_border), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "vertices", new com.tencent.pandora.LuaCSFunction(get_vertices), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "triangles", new com.tencent.pandora.LuaCSFunction(get_triangles), (com.tencent.pandora.LuaCSFunction)null, true);
        com.tencent.pandora.LuaObject.addMember(l, "uv", new com.tencent.pandora.LuaCSFunction(get_uv), (com.tencent.pandora.LuaCSFunction)null, true);
        // This runs last, so that every member added above is already in the table. It attaches
        // the constructor callback and names UnityEngine.Object as the parent type, which lets
        // inherited members resolve through that parent's binding.
        com.tencent.pandora.LuaObject.createTypeMetatable(l, new com.tencent.pandora.LuaCSFunction(constructor), typeof(UnityEngine.Sprite), typeof(UnityEngine.Object));
    }
}
