using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _Toolkit.Utilities
{
    public class PoolManager<T> where T : Object
    {
        /// <summary>
        /// All the Pooled Objects
        /// </summary>
        private List<T> _objectPool;

        /// <summary>
        /// The type of object to pool
        /// </summary>
        private T _poolPrefab;

        /// <summary>
        /// The maximum size of the object pool
        /// </summary>
        private readonly int _maxPoolSize;

        /// <summary>
        /// The current size of the pool - how many objects are in the list
        /// </summary>
        private int _currentPoolSize;

        /// <summary>
        /// Access to the current pool size
        /// </summary>
        public int CurrentPoolSize => _currentPoolSize;

        /// <summary>
        /// Access to the max number of pool items
        /// </summary>
        public int MaxPoolSize => _maxPoolSize;

        /// <summary>
        /// The current index access pointer into the object pool 
        /// </summary>
        private int _currentPoolIndex;

        /// <summary>
        /// A reference to the parent of the pool items, purely for hierarchical organisation
        /// </summary>
        private Transform _parentObject;

        /// <summary>
        /// Whether we should activate the object when we return it from RequestObject
        /// </summary>
        private bool _bActivateOnRequest;

        /// <summary>
        /// Gets or sets whether the object should be activated when we request it
        /// </summary>
        public bool ActivateOnRequest
        {
            get { return _bActivateOnRequest; }
            set { _bActivateOnRequest = value;}
        }

        /// <summary>
        /// Create the object pool of a specific item, with a specific size
        /// </summary>
        /// <param name="poolSize">The max number of items in the pool</param>
        /// <param name="baseObject">The type of object to pool</param>
        /// <param name="fillPoolOnCreate">Should we create all of the items on initialisation, or on request</param>
        /// <param name="activateOnRequest">Should we activate the object when it's requested,
        /// or should we enable it ourselves</param>
        /// <param name="createParentObject">Should we create the pool object as a child of a parent
        /// - this is most likely desired to keep the hierarchy organised</param>
        public PoolManager(int poolSize, T baseObject, bool fillPoolOnCreate = true, bool activateOnRequest = true, bool createParentObject = true)
        {
            _objectPool = new List<T>(poolSize);
            _poolPrefab = baseObject;
            _maxPoolSize = poolSize;

            _bActivateOnRequest = activateOnRequest;

            if (createParentObject)
            {
                _parentObject = new GameObject($"[_Toolkit] Object Pool: {typeof(T)}").transform;
            }

            // Create the pool of objects
            if (fillPoolOnCreate)
            {
                for (int i = 0; i < poolSize; i++)
                {
                    var objectReturned = Object.Instantiate(_poolPrefab);
                    _objectPool.Add(objectReturned);
                    _currentPoolSize++;

                    var behaviourReturned = objectReturned as MonoBehaviour;
                    if (behaviourReturned != null)
                        behaviourReturned.transform.parent = _parentObject;

                }
            }
        }

        /// <summary>
        /// Go over all pool items and make sure they are disabled
        /// </summary>
        public void DisableAllInPool()
        {
            for (int i = 0; i < _objectPool.Count; i++)
            {
                var returnedObject = _objectPool[i] as MonoBehaviour;

                if (returnedObject != null)
                {
                    returnedObject.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Destroy down the pool
        /// </summary>
        ~PoolManager()
        {
            for (int i = 0; i < _currentPoolSize; i++)
            {
                var returnedObject = _objectPool[i] as MonoBehaviour;

                if (returnedObject != null)
                {
                    Object.Destroy(returnedObject.gameObject);
                }
            }

            _objectPool.Clear();
            _objectPool = null;
            _poolPrefab = null;
        }

        /// <summary>
        /// Returns whether or not there are still items to be retrieved from the pool
        /// </summary>
        public bool HasAvailableObjects => AvailableObjectCount > 0;

        /// <summary>
        /// Returns the number of available objects within the pool
        /// </summary>
        public int AvailableObjectCount
        {
            get
            {
                if (_currentPoolSize < _maxPoolSize)
                {
                    return _maxPoolSize - _currentPoolSize;
                }

                return _objectPool.Count(x => (x is MonoBehaviour && !((x as MonoBehaviour).gameObject.activeInHierarchy))
                    || (x is GameObject && !(x as GameObject).activeInHierarchy));
            }
        }

        /// <summary>
        /// Gets the percentage that the pool has been created
        /// </summary>
        public float PoolUtilisation => (float) _currentPoolSize / _maxPoolSize;

        /// <summary>
        /// Returns the next available object from the object pool
        /// </summary>
        /// <returns></returns>
        public T RequestObject()
        {
            T returnedObject;
            if (_currentPoolSize < _maxPoolSize)
            {
                
                returnedObject = Object.Instantiate(_poolPrefab);
                
                _objectPool.Add(returnedObject);
                _currentPoolSize++;
            }
            else
            {
                returnedObject = _objectPool[_currentPoolIndex];
                if (returnedObject == null)
                {
                    _objectPool[_currentPoolIndex] = Object.Instantiate(_poolPrefab);
                    returnedObject = _objectPool[_currentPoolIndex];
                }

                if (_poolPrefab is MonoBehaviour)
                {
                    // Until this pool space is available
                    for (int i = 0; i < _maxPoolSize && (returnedObject as MonoBehaviour).gameObject.activeInHierarchy; i++)
                    {
                        _currentPoolIndex++;
                        _currentPoolIndex %= _maxPoolSize;

                        returnedObject = _objectPool[_currentPoolIndex];
                        if (returnedObject == null)
                            returnedObject = _objectPool[_currentPoolIndex] = Object.Instantiate(_poolPrefab);
                    }
                }
                else if (_poolPrefab is GameObject)
                {
                    bool isAvailableObject = false;
                    for (int i = 0; i < _maxPoolSize && !isAvailableObject; i++)
                    {
                        returnedObject = _objectPool[_currentPoolIndex];

                        var gameObject = returnedObject as GameObject;
                        if (gameObject != null)
                        {
                            isAvailableObject = !gameObject.activeInHierarchy;
                        }

                        if (!isAvailableObject)
                        {
                            _currentPoolIndex++;
                            _currentPoolIndex %= _maxPoolSize;
                        }
                    }
                }
            }
            
            // Wrap the pool index around, just for the next time we request an object from the pool
            _currentPoolIndex++;
            _currentPoolIndex %= _maxPoolSize;

            var monoReturnedObject = returnedObject as MonoBehaviour;
            if (monoReturnedObject != null)
                monoReturnedObject.transform.parent = _parentObject;

            if (_bActivateOnRequest)
            {
                (monoReturnedObject != null ? monoReturnedObject.gameObject : returnedObject as GameObject)?.SetActive(true);
            }

            // Return the object at the chosen pool pointer
            return returnedObject;
        }
    }
}
