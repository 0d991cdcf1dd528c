/*
 * Creates one child copy of the template whose context class name matches the bound data context.
 * When no context is passed, it uses the context of the sibling NguiItemDataContext. If no
 * template matches, the whole object is destroyed.
 */
using System;
using EZData;
using UnityEngine;

public class MultiTemplateContainer : MonoBehaviour
{
    public MultiTemplateContainerPair[] Templates;
    private bool _isTemplateCreated;

    [Serializable]
    public class MultiTemplateContainerPair
    {
        public string ContextClassName;
        public GameObject Template;
    }

    public void Start()
    {
        CreateTemplate();
    }

    public void CreateTemplate(IContext context = null)
    {
        if (_isTemplateCreated)
            return;
        // Set before any check, so a call that fails for lack of a context or a template is not
        // retried by later calls or by Start.
        _isTemplateCreated = true;
        if (context == null)
        {
            var container = GetComponent<NguiItemDataContext>();
            if (container == null)
            {
                CoreBase.Log("NguiItemDataContext not found in '{0}'", name);
                return;
            }
            context = container.Context;
        }
        var contextClassName = context.GetType().Name;
        var template = FindTemplateForContext(contextClassName);
        if (template == null)
        {
            CoreBase.Log("Template for context '{0}' not found in '{1}'", contextClassName, name);
            Destroy(gameObject);
            return;
        }
        var instance = Instantiate(template);
        instance.transform.parent = transform;
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.one;
    }

    private GameObject FindTemplateForContext(string contextClassName)
    {
        for (var i = 0; i < Templates.Length; i++)
        {
            var templatePair = Templates[i];
            // Compares the type's short name exactly and case-sensitively; the first matching pair
            // wins.
            if (String.CompareOrdinal(templatePair.ContextClassName, contextClassName) != 0)
                continue;
            return templatePair.Template;
        }
        return null;
    }
}
