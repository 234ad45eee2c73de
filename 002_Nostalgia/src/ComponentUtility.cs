/*
 * Routes editor-only operations through static delegate hooks that editor code can assign, so
 * runtime code can request undo recording, asset changes, dirty marking and similar actions
 * without referencing editor APIs. The object-creation, destruction, undo, asset and dirty
 * wrappers use their hook only when the application runs in the editor, an InEditorScope is open
 * and the needed hook is set. Otherwise AddComponent and Destroy fall back to the runtime API, and
 * the undo, asset and dirty calls do nothing. The selection, copy and paste wrappers ignore the
 * scope and need only their hook to be assigned.
 */
using UnityEngine;
using System;

namespace Nostalgia
{
	public static class ComponentUtility
	{
		// AddComponent
		public delegate Component EditorAddComponent(GameObject gameObject, Type type);
		/// <summary>
		/// Stays null until assigned; while null, AddComponent always takes the plain
		/// GameObject.AddComponent path.
		/// </summary>
		public static EditorAddComponent editorAddComponent = null;

		public delegate void EditorDestroyObjectImmediate(UnityEngine.Object obj);
		public static EditorDestroyObjectImmediate editorDestroyObjectImmediate;

		// Snapshotting
		public delegate void EditorRecordObject(UnityEngine.Object obj, string name);
		public static EditorRecordObject editorRecordObject;

		// Undo
		public delegate void EditorRegisterCreatedObjectUndo(UnityEngine.Object obj, string name);
		public static EditorRegisterCreatedObjectUndo editorRegisterCreatedObjectUndo;
		public delegate void EditorRegisterCompleteObjectUndo(UnityEngine.Object obj, string name);
		public static EditorRegisterCompleteObjectUndo editorRegisterCompleteObjectUndo;
		public delegate void EditorRegisterCompleteObjectsUndo(UnityEngine.Object[] obj, string name);
		public static EditorRegisterCompleteObjectsUndo editorRegisterCompleteObjectsUndo;

		// Assets
		public delegate void EditorAddObjectToAsset(UnityEngine.Object objectToAdd, UnityEngine.Object assetObject);
		public static EditorAddObjectToAsset editorAddObjectToAsset;

		// SetDirty
		public delegate void EditorSetDirty(UnityEngine.Object obj);
		public static EditorSetDirty editorSetDirty;

		// Selection
		public delegate void EditorSetSelectedWireframeHidden(Renderer renderer, bool enabled);
		public static EditorSetSelectedWireframeHidden editorSetSelectedWireframeHidden;

		// Copy
		public delegate void EditorCopyMap(Map source);
		public static EditorCopyMap editorCopyMap;

		// Paste
		public delegate void EditorPasteMapValues(Map map);
		public static EditorPasteMapValues editorPasteMapValues;

		public delegate bool EditorValidatePasteMapValues();
		public static EditorValidatePasteMapValues editorValidatePasteMapValues;

		// inEditor
		private static bool _InEditor = false;
		/// <summary>
		/// Is true only while an InEditorScope is open: its constructor sets the flag and
		/// CloseScope restores it.
		/// </summary>
		public static bool inEditor { get { return _InEditor; } }

		/// <summary>
		/// GUI.Scope is disposable, so use this in a using block to make CloseScope run. When
		/// scopes are nested, the inner one saves true and restores true, so the outer scope stays
		/// in effect until it closes.
		/// </summary>
		public class InEditorScope : UnityEngine.GUI.Scope
		{
			private bool _OldInEditor;

			public InEditorScope()
			{
				_OldInEditor = _InEditor;
				_InEditor = true;
			}

			protected override void CloseScope()
			{
				_InEditor = _OldInEditor;
			}
		}

		// AddComponent
		public static Component AddComponent(GameObject gameObject, Type type)
		{
			// All three conditions must hold; outside the editor or outside a scope, the plain
			// AddComponent runs even if a hook is assigned.
			if (Application.isEditor && _InEditor && editorAddComponent != null)
			{
				return editorAddComponent(gameObject, type);
			}

			return gameObject.AddComponent(type);
		}

		public static Type AddComponent<Type>(GameObject gameObject) where Type : Component
		{
			// Because of the as cast, the result is null if the returned component is not of the
			// requested type.
			return AddComponent(gameObject, typeof(Type)) as Type;
		}

		public static void Destroy(UnityEngine.Object obj)
		{
			// Inside a scope, this uses the hook meant for immediate destruction; otherwise it
			// falls back to deferred Object.Destroy.
			if (Application.isEditor && _InEditor && editorDestroyObjectImmediate != null)
			{
				editorDestroyObjectImmediate(obj);
				return;
			}

			UnityEngine.Object.Destroy(obj);
		}

		public static void DestroyImmediate(UnityEngine.Object obj)
		{
			// Unlike Destroy, this checks for no hook and calls DestroyImmediate directly inside
			// an editor scope; elsewhere it only defers with Destroy.
			if (Application.isEditor && _InEditor)
			{
				UnityEngine.Object.DestroyImmediate(obj);
				return;
			}

			UnityEngine.Object.Destroy(obj);
		}

		// Snapshotting
		public static void RecordObject(UnityEngine.Object objectToUndo, String name)
		{
			// There is no fallback, so outside an editor scope or with no hook assigned the call
			// does nothing; the undo and asset wrappers below behave the same way.
			if (Application.isEditor && _InEditor && editorRecordObject != null)
			{
				editorRecordObject(objectToUndo, name);
				return;
			}
		}

		// Undo
		public static void RegisterCreatedObjectUndo(UnityEngine.Object obj, String name)
		{
			if (Application.isEditor && _InEditor && editorRegisterCreatedObjectUndo != null)
			{
				editorRegisterCreatedObjectUndo(obj, name);
				return;
			}
		}
		public static void RegisterCompleteObjectUndo(UnityEngine.Object obj, String name)
		{
			if (Application.isEditor && _InEditor && editorRegisterCompleteObjectUndo != null)
			{
				editorRegisterCompleteObjectUndo(obj, name);
				return;
			}
		}

		public static void RegisterCompleteObjectsUndo(UnityEngine.Object[] objs, String name)
		{
			if (Application.isEditor && _InEditor && editorRegisterCompleteObjectsUndo != null)
			{
				editorRegisterCompleteObjectsUndo(objs, name);
				return;
			}
		}

		public static void AddObjectToAsset(UnityEngine.Object objectToAdd, UnityEngine.Object assetObject)
		{
			if (Application.isEditor && _InEditor && editorAddObjectToAsset != null)
			{
				editorAddObjectToAsset(objectToAdd, assetObject);
				return;
			}
		}

		// SetDirty
		public static void SetDirty(UnityEngine.Object obj)
		{
			// A null object is also skipped, so the hook never receives null.
			if (Application.isEditor && _InEditor && editorSetDirty != null && obj != null)
			{
				editorSetDirty(obj);
				return;
			}
		}

		// Selection
		public static void SetSelectedWireframeHidden(Renderer renderer, bool enabled)
		{
			// There is no editor or scope check here; assigning the hook is the only requirement.
			if (editorSetSelectedWireframeHidden != null)
			{
				editorSetSelectedWireframeHidden(renderer, enabled);
				return;
			}
		}

		// Copy
		public static void CopyMap(Map source)
		{
			if (editorCopyMap != null)
			{
				editorCopyMap(source);
			}
		}

		// Paste
		public static bool ValidatePasteMapValues()
		{
			if (editorValidatePasteMapValues != null)
			{
				return editorValidatePasteMapValues();
			}
			// With no hook assigned, paste is reported as unavailable.
			return false;
		}

		public static void PasteMapValues(Map map)
		{
			if (editorPasteMapValues != null)
			{
				editorPasteMapValues(map);
			}
		}
	}
}
