// Stand-in for UnityEngine (engine core): blank placeholders for art that isn't here (prefabs
// and assets are not rebuilt). A placeholder is a blank GameObject with a RectTransform, flagged
// so that GetComponent<T>() of a concrete component it lacks adds T on demand. The new
// component's serialized fields (public or [SerializeField]) that are empty get blanks of their
// type: a component goes on a new child object named after the field (filled the same way, down
// to a depth limit against cycles), a GameObject is a new child named after the field, other
// engine objects (Sprite, Texture2D, Font, ...) a new instance; [Serializable] plain classes a new
// instance, arrays and lists empty (but see s_Layout), strings "". A RectTransform field named for
// the object's own rect (RectTransform, m_rectTransform, m_uiRectTransform) is the object's own, and so
// is a field of a type, other than a transform, that the component requires (FPToggle's Toggle). A
// blank panel (a component whose class is, or derives from, one named Panel) takes its parent's
// width, or the screen's for a prefab, which has none yet. Then the component gets its Awake. A
// blank prefab asked for a base type carries the subclass its name starts with (see ByName).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        private const int MaxDepth = 4;

        // Where a real layout differs from a blank, as its code shows: the count of a list's items,
        // 0 for a reference left empty. ViewIntro has three slides, and no main scroll rect (it
        // never hides the loader that AbstractView.PlayIn shows for one); nor has ViewHome (its own
        // m_scrollRect; its AnimateUIIn waits for that loader to hide). The checklist has five rows
        // (HUDTop.PlayUnlockStepAudio counts five slots). ModalTokenInfo and ViewUserProfile have a badge per level (eight).
        // For a scroll rect the count is how many viewports tall its content is, laid from the top: the
        // pull-to-refresh's scroll rect holds a list longer than its view, scrolled to its top (the
        // behaviour counts a pull only at normalized y 1, where it starts), so two; so does an article
        // (ViewArticle measures its ad panel's place in content taller than the view).
        // The spinners cycle through their colours (LoaderSpinner's comment: an empty list would throw).
        // For a transform the count is its children: the prize wheel's lights (GamePrizeWheel.InitData
        // takes each child of m_LightsOn as a light, lit in an odd and even pattern, so at least two).
        // Press your luck has a cell position per prize: the real one and PressYourLuckGameController's 15 decoys.
        // ViewIntro's header and sub-header lists hold a label per slide (InitData titles each slide from them).
        // The horoscope's date and summary pagers have a page each for yesterday, today and tomorrow (today at index 1).
        // The daily bonus prompt has seven day cells (days one to six show their number, the seventh the max-days copy).
        private static readonly System.Collections.Generic.Dictionary<string, int> s_Layout = new System.Collections.Generic.Dictionary<string, int>
        {
            { "ViewIntro.m_uiMainScrollRect", 0 }, { "ViewIntro.m_contentPanelRectTransform", 3 },
            { "ViewHome.m_uiMainScrollRect", 0 },
            { "DailyChecklistMenuRight.m_lstChecklistCells", 5 }, { "HUDTop.m_goCheckMarks", 5 }, { "HUDTop.m_goNumberLbls", 5 }, { "HUDTop.m_uiCircles", 5 },
            { "ModalTokenInfo.m_goLevelBadges", 8 }, { "ViewUserProfile.m_goLevelBadges", 8 }, { "PullToRefreshBehaviour.scrollRect", 2 }, { "ViewArticle.m_uiMainScrollRect", 2 },
            { "GamePrizeWheel.m_LightsOn", 2 }, { "GamePressYourLuck.m_CellPositions", 16 }, { "LoaderSpinner.spinnerColors", 2 }, { "ViewPreloader.m_spinnerColors", 2 },
            { "ViewIntro.m_lblHeader", 3 }, { "ViewIntro.m_lblSubHeader", 3 },
            { "DatePanel.m_contentPanelRectTransform", 3 }, { "AstrologySummaryPanel.m_contentPanelRectTransform", 3 }, { "PromptDailyBonus.m_lstDailyBonusCells", 7 },
        };

        internal static GameObject NewBlank(string name, bool isAsset)
        {
            GameObject go = new GameObject(name, isAsset, true);
            go.m_IsPlaceholder = true;
            go.ReplaceTransformWithRect();
            return go;
        }

        internal static Component AddOnDemand(GameObject go, Type type, int depth)
        {
            type = ByName(go, type);
            if (type == null || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters || !typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.Name == "Panel")
                {
                    RectTransform rt = (RectTransform)go.m_Transform;
                    RectTransform parent = rt.parent as RectTransform;
                    rt.sizeDelta = new Vector2(ReferenceEquals(parent, null) ? Screen.width : parent.rect.width, rt.sizeDelta.y);
                    break;
                }
            }
            return go.AddComponentInternal(type, depth);
        }

        // A blank prefab stands for one named after the class it carries (ArticlePreviewCellLarge
        // holds an ArticlePreviewCell, LoaderSpinner a LoaderSpinner): asked for a base type, it
        // takes the concrete subclass whose name begins its own, the longest such; else the type asked.
        private static readonly System.Collections.Generic.Dictionary<string, Type> s_ByName = new System.Collections.Generic.Dictionary<string, Type>();

        private static Type ByName(GameObject go, Type type)
        {
            if (type == null)
            {
                return null;
            }
            string name = go.name.Replace("(Clone)", "").Trim();
            string key = type.AssemblyQualifiedName + "|" + name;
            Type best;
            if (s_ByName.TryGetValue(key, out best))
            {
                return best;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t != null && !t.IsAbstract && type.IsAssignableFrom(t) && name.StartsWith(t.Name, StringComparison.Ordinal)
                        && (best == null || t.Name.Length > best.Name.Length))
                    {
                        best = t;
                    }
                }
            }
            best = best ?? type;
            s_ByName[key] = best;
            return best;
        }

        // Fills the empty serialized fields of a component added to a placeholder.
        internal static void Fill(Component c, int depth)
        {
            FillFields(c, c.gameObject, depth);
        }

        private static void FillFields(object target, GameObject owner, int depth)
        {
            foreach (FieldInfo f in Serialization.Fields(target.GetType()))
            {
                object current = f.GetValue(target);
                int count;
                bool laidOut = s_Layout.TryGetValue(target.GetType().Name + "." + f.Name, out count);
                if ((current != null && !(current is Object && (Object)current == null)) || (laidOut && count == 0))
                {
                    continue;
                }
                object value = f.FieldType.IsArray && count > 0 ? Array.CreateInstance(f.FieldType.GetElementType(), count)
                    : target is Component && !typeof(Transform).IsAssignableFrom(f.FieldType) && GameObject.RequiredComponents(target.GetType()).Contains(f.FieldType)
                    ? owner.FindComponent(f.FieldType) : Blank(f.FieldType, f.Name, owner, depth);
                for (int i = 0; value is IList && i < count; i++)
                {
                    if (value is Array)
                    {
                        ((Array)value).SetValue(Blank(f.FieldType.GetElementType(), f.Name + i, owner, depth), i);
                        continue;
                    }
                    ((IList)value).Add(Blank(f.FieldType.GetGenericArguments()[0], f.Name + i, owner, depth));
                }
                for (int i = 0; value is Transform && i < count; i++)
                {
                    NewChild(((Transform)value).gameObject, f.Name + i);
                }
                UI.ScrollRect scroll = value as UI.ScrollRect;
                if (scroll != null && count > 1 && scroll.content != null)
                {
                    float height = scroll.content.rect.height;
                    scroll.content.sizeDelta += new Vector2(0, height * (count - 1));
                    scroll.content.anchoredPosition -= new Vector2(0, height * (count - 1) / 2);
                }
                if (value != null)
                {
                    f.SetValue(target, value);
                }
            }
        }

        private static object Blank(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (Serialization.IsList(type))
            {
                return Activator.CreateInstance(type);
            }
            if (type == typeof(GameObject))
            {
                return NewChild(owner, name);
            }
            if (type == typeof(RectTransform) && System.Text.RegularExpressions.Regex.IsMatch(name, "^(m_)?(ui)?RectTransform$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                return owner.m_Transform;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (depth >= MaxDepth || type.IsAbstract)
                {
                    return null;
                }
                GameObject child = NewChild(owner, name);
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    return child.m_Transform;
                }
                Component found = AddOnDemand(child, type, depth + 1);
                if (found == null)
                {
                    Engine.DestroyNow(child);
                }
                return found;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    return null;
                }
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (Serialization.IsPlainSerializableClass(type) && depth < MaxDepth)
            {
                object plain = Serialization.NewPlain(type);
                FillFields(plain, owner, depth + 1);
                return plain;
            }
            return null;
        }

        private static GameObject NewChild(GameObject owner, string name)
        {
            GameObject child = NewBlank(name, owner.m_IsAsset);
            child.m_WasActive = false;
            child.m_Transform.SetParent(owner.m_Transform, false);
            return child;
        }
    }
}
