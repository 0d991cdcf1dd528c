using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// прокручиваемый контрол, оптимизирующий плавность скроллинга за счет сохранения контролов
/// контрол будет добавлять детей со сменяемыми данными вместо их создания/удаления
/// при этом сортировка детей будет по порядку из списка
/// </summary>
/// <typeparam name="T">тип добавляемого ребенка</typeparam>
/// <typeparam name="D">тип данных, которые он должен отображать</typeparam>
public abstract class CachedScroll<T, D> : Scroll where T : DynamicControl
{
    /// <summary>
    /// Must return an item from toDelete, or null; the caller removes that item from the list so it
    /// cannot be reused twice.
    /// </summary>
    protected abstract T FindItem(List<T> toDelete, D data); // найти подходящего ребенка для удаления, чтобы обновить данные
    protected abstract void UpdateItem(T item, D data); // обновить данные по ребенку
    protected abstract T CreateItem(D data); // создать нового ребенка
    protected abstract void CleanItem(T item); // очистить контролы. чтобы контрол можно было использовать в другом контексте данных

    private List<T> _items = new List<T>();

    public void UpdateItems(List<D> dataList)
    {
        // The scroll offset is saved first and restored after the rebuild, so the view does not
        // jump.
        Vector2 dragAmount = DragAmount;

        // Each existing item starts as a deletion candidate and is saved only if FindItem reuses
        // it.
        List<T> toDelete = new List<T>(_items);
        for (int index = 0; index < dataList.Count; index++)
        {
            D data = dataList[index];
            T toUpdate = FindItem(toDelete, data);
            if (toUpdate != null)
            {
                toDelete.Remove(toUpdate);
                UpdateItem(toUpdate, data);
            }
            else
            {
                // New items are appended, so the child order follows the data list only as far as
                // the reused items already match that order.
                toUpdate = CreateItem(data);
                _items.Add(toUpdate);
                AddChild(toUpdate);
            }
        }

        // The item is removed from the layout before CleanItem, so it is never cleaned while still
        // shown.
        foreach (T item in toDelete)
        {
            RemoveChild(item);
            CleanItem(item);
            _items.Remove(item);
        }
        Update();
        ResetPosition(dragAmount);
    }
}
