/*
 * Base class for the dance states, providing the customer spawn helper used by InGame.
 * SpawnInCustomer finds a free waiting station and takes the next character from the customer
 * spawn data. It attaches or reuses a GameModeDestinationDanceCustomer, gives the customer no
 * desired service, sends it toward the station from just off-screen, and starts its meter at half.
 * It returns false when no station or no character is available, so the caller can retry.
 */
using UnityEngine;

public abstract class GameModeDestinationDanceState : GameState
{
    //-----------------------------------------------------------------
    public GameModeDestinationDanceState( string name, GameStateController gameStateController ) : base( name , gameStateController ) { }
    
    //-----------------------------------------------------------------
    protected bool SpawnInCustomer()
    {
        // The search is measured from the world origin, since new Vector3() is (0,0,0).
        Station waitingStation = StationManager.Instance.FindClosestAvailableStationOfTypeForCharacter( Station.StationType.Waiting, Character.CharacterType.Customer, new Vector3() );
        if( waitingStation == null )
        {
            return false;
        }

        // A null result means nothing is left to spawn, and the method then returns false.
        Character customerData = CharacterManager.Instance.GetNextCharacterToSpawn( CharacterManager.Instance.CustomerSpawnData );

        Character customer = null;
        if( customerData != null )
        {
            customer = CharacterManager.Instance.SpawnCharacter( CharacterManager.Instance.CustomerSpawnData, customerData );
        }

        if( customer == null )
        {
            return false;
        }

        if( customer is Customer )
        {
            Customer castCustomer = (Customer)customer;
            
            GameModeDestinationDanceCustomer gameModeCustomer = customer.gameObject.GetComponent< GameModeDestinationDanceCustomer >();
            // The component is added only the first time a character object is used and is reused
            // after that.
            if( gameModeCustomer == null )
            {
                gameModeCustomer = castCustomer.gameObject.AddComponent< GameModeDestinationDanceCustomer >();
                gameModeCustomer.Customer = castCustomer;
            }
            
            castCustomer.GameModeCustomer = gameModeCustomer;
            
            // The reset clears any Leaving state and resets the meter left over from the
            // character's previous use.
            gameModeCustomer.ObjectPoolReset();
        
            castCustomer.OverrideDefaultServices = true;
            
            castCustomer.ClearDesiredServices();
            // ServiceType.None is the value JustArrivedAtStation checks before showing the meter.
            castCustomer.AddDesiredService( ServicesManager.ServiceType.None );

            // This position is only used to decide the entry side; it is overwritten below.
            PathNode spawnPathNode = castCustomer.Path.GetSpawnStartNodeClosestToPosition( waitingStation.transform.position );
            
            castCustomer.transform.position = spawnPathNode.Position;

            // Make sure he is in his idle animation
            castCustomer.MotionController.ChangeState("Idle");

            // Set him on his way
            castCustomer.BrainController.ChangeState( "MoveToStation", waitingStation );
            
            Vector3 startPosition = waitingStation.transform.position;
            
            // The sign of the spawn node's x picks the side. With Screen.width 1024, a node at a
            // positive x gives 512 + 400 = 912 and any other gives -912; an odd width such as 1025
            // also halves to 512, because the division is on integers.
            if( castCustomer.transform.position.x > 0.0f )
            {
                startPosition = new Vector3( ( UnityEngine.Screen.width / 2 ) + 400.0f, startPosition.y, startPosition.z );
            }
            else
            {
                startPosition = new Vector3( -(( UnityEngine.Screen.width / 2 ) + 400.0f), startPosition.y, startPosition.z );
            }
            
            // This is set after MoveToStation has been issued, replacing the spawn node position
            // with the off-screen start.
            castCustomer.transform.position = startPosition;
        
            if( gameModeCustomer.SatisfactionController != null )
            {
                gameModeCustomer.SatisfactionController.Owner = castCustomer;
                // Starting at 0.5 puts the customer halfway between the 0 and 1 thresholds that
                // the customer component checks.
                gameModeCustomer.SatisfactionController.SetSatisfaction( 0.5f );
                // Automatic filling is turned off, since these customers have no real desired
                // service.
                gameModeCustomer.SatisfactionController.FillAutomaticallyBasedOnDesiredService = false;
            }
        }
        
        return true;
    }
}
