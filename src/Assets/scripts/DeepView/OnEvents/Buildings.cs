/*
 * Lists the buildings of a filter's turns. Each distinct building among the incoming turns gets
 * one viewer in buildingList, marked selected when some outgoing turn places an equal building.
 * Every registered configurator then adjusts the object that viewer shows. The OnFilterSet
 * override is empty, so the list is filled when Build is called.
 */
using System.Collections.Generic;
using cathedral;
using UnityEngine;

namespace DeepView.OnEvents
{
    public class Buildings : Base
    {
        public interface IConfigurator
        {
            void Configure(Building building, GameObject gameObject);
        }

        [SerializeField] private GameObject buildingViewer;
        [SerializeField] private Transform buildingList;

        /// <summary>
        /// Because this is a set, registering one configurator twice still configures each building
        /// only once.
        /// </summary>
        private readonly HashSet<IConfigurator> configurators = new HashSet<IConfigurator>();

        public void Register(IConfigurator configurator)
        {
            configurators.Add(configurator);
        }

        protected override void OnFilterSet()
        {
        }

        public void Build()
        {
            var shown = new HashSet<Building>();
            foreach (var possibleTurn in filter.filter.incoming)
            {
                var building = possibleTurn.placement.building;
                // Add returns false for a building already seen, so a building placed in three
                // incoming turns yields a single viewer.
                if (shown.Add(building))
                {
                    Build(new[] { building }, filter.filter.outgoing.Exists(t => t.placement.building.Equals(building)));
                }
            }
        }

        public void Build(Building[] buildings, bool selected)
        {
            foreach (var building in buildings)
            {
                var viewer = Instantiate(buildingViewer, buildingList).GetComponent<BuildingViewer>();
                var shownBuilding = viewer.SetBuilding(building, selected);
                foreach (var configurator in configurators)
                {
                    configurator.Configure(building, shownBuilding);
                }
            }
        }
    }
}
