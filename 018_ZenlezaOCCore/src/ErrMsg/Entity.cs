/*
 * Message constants for misuse of entity saving and initialisation. They separate Saved(int),
 * required for new objects, from the parameterless Saved, required for existing ones.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class Entity
    {
        public const string SaveNewObject = "Entity Error: Saved() was called on a \"new\" object. Must use Saved( int ).";
        public const string SaveOldObject = "Entity Error: Saved( int ) was called on an \"old\" object. Must use Saved( void ).";
        public const string AlreayInitialised = "Entity Error: Trying to initialise an object that was already initialised.";

        private Entity()
        {
        }
    }
}
