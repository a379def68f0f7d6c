/*
 * Tracks which parts of an activity item have changed since the last clear, and compares whether
 * the item could start an interview at the last clear with whether it can now. The constructor
 * routes change events from the item and from its Purposes, Predecessors and Successors
 * collections and their elements into the shared set of changed names. Any event from a collection
 * or its elements is filed under that collection's name. ClearChanges empties the set and retakes
 * the interview snapshot. IsNew treats an item with an ID as new again if any recorded change
 * falls outside a fixed list of names.
 */
using System;
using System.ComponentModel;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    class Oc52ItembaseChangeMonitor : ItemBaseChangeMonitor
    {
        /// <summary>
        /// Kept as the interface type and read only by PresentCanStartInterview.
        /// </summary>
        readonly IItemBase _activity;

        public Oc52ItembaseChangeMonitor( ItemBase activity ) : 
            base( activity )
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }
            _activity = activity;

            // Item properties are recorded under their own names, while the collection handlers
            // below record only the collection's name.
            activity.PropertyChanged += ( sender, e ) => 
                { 
                    RegisterChangedProperty( e.PropertyName ); 
                };

            activity.Purposes.OnItemAdded += ( sender, e ) => 
                { 
                    RegisterChangedProperty( "Purposes" ); 
                };

            activity.Purposes.OnItemRemoved += ( sender, e ) => 
                { 
                    RegisterChangedProperty( "Purposes" ); 
                };

            // A property change on an element counts as a change to its whole collection, e.g. a
            // purpose's change registers "Purposes".
            foreach (INotifyPropertyChanged purpose in activity.Purposes)
            {
                purpose.PropertyChanged += ( sender, e ) => 
                    { 
                        RegisterChangedProperty( "Purposes" ); 
                    };
            }

            activity.Predecessors.OnItemAdded += ( sender, e ) => 
                { 
                    RegisterChangedProperty( "Predecessors" ); 
                };

            activity.Predecessors.OnItemRemoved += ( sender, e ) => 
                { 
                    RegisterChangedProperty( "Predecessors" ); 
                };

            foreach (INotifyPropertyChanged predecessor in activity.Predecessors)
            {
                predecessor.PropertyChanged += ( sender, e ) => 
                    { 
                        RegisterChangedProperty( "Predecessors" ); 
                    };
            }

            activity.Successors.OnItemAdded += ( sender, e ) => 
                { 
                    RegisterChangedProperty( "Successors" ); 
                };

            activity.Successors.OnItemRemoved += ( sender, e ) => 
                { 
                    RegisterChangedProperty( "Successors" ); 
                };

            foreach (INotifyPropertyChanged successor in activity.Successors)
            {
                successor.PropertyChanged += ( sender, e ) => 
                    { 
                        RegisterChangedProperty( "Successors" ); 
                    };
            }

            // Taken after wiring, so OldCanStartInterview equals PresentCanStartInterview until
            // the item changes.
            ResetStoredStatus();
        }

        void ResetStoredStatus()
        {
            _oldCanStartInterview = PresentCanStartInterview;
        }

        public bool OldCanStartInterview
        {
            get { return _oldCanStartInterview; }
        }

        public bool PresentCanStartInterview
        {
            // Status is compared by enum order, so any status ranked at or after RunningInterview
            // gives false whatever CanStartInterview says.
            get { return _activity.CanStartInterview && _activity.Status < ItemBaseStatus.RunningInterview; }
        }

        public override void ClearChanges()
        {
            base.ClearChanges();
            // Re-snapshots after clearing, so a later difference between Old and Present means a
            // transition since this clear.
            ResetStoredStatus();
        }

        bool _oldCanStartInterview;

        public override bool IsNew
        {
            get
            {
                if (this.ID == null)
                {
                    return true;
                }

                // Names in the list below never make an item with an ID new on their own, but any
                // other name does: {Status, Text} gives false and {Status, Purposes} gives true,
                // so any collection event counts.
                if (this.changedProperties.Count > 0)
                {
                    foreach (string propertyName in this.changedProperties.Keys)
                    {
                        switch (propertyName)
                        {
                            case "InterviewSession":
                            case "DynamicData":
                            case "Status":
                            case "Active":
                            case "Text":
                            case "PlanningComplete":
                            case "ItemGuid":
                            case "Done":
                            case "DateCreated":
                            case "PublicProject":
                            case "DefaultPurposes":
                            case "DateModified":
                            case "Token":
                                break;
                            default:
                                return true;
                        }
                    }
                }
                return false;
            }
        }
    }
}
