/*
 * Clickable building that reports its Id to every registered listener when Unity delivers
 * OnMouseDown to it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DeepView.Tools
{
    public class BuildingSelector : MonoBehaviour
    {
        /// <summary>
        /// A set, so registering a listener twice still gives one call per click; Clicked must not
        /// change the set while it is being enumerated.
        /// </summary>
        private readonly HashSet<IAction> _listeners = new HashSet<IAction>();

        public void Register(IAction listener)
        {
            _listeners.Add(listener);
        }

        public void Unregister(IAction listener)
        {
            _listeners.Remove(listener);
        }

        private void OnMouseDown()
        {
            foreach (var listener in _listeners)
            {
                listener.Clicked(Id);
            }
        }

        public int Id { get; set; }

        public interface IAction
        {
            void Clicked(int building);
        }
    }
}
