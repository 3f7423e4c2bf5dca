// Stand-in for the classroom host: a classroom in one process. Each user who joins gets a state
// manager of its own; states and objects are routed between them at once, on the caller's
// thread, where the real host would send them over the network.
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using STM.Enums;
using STM.Events;
using STM.Objects;
using STM.Objects.GenericObjects;

namespace STM
{
	public class ClassRoom : IClassRoom, IUserList
	{
		internal readonly List<User> m_Users = new List<User>();

		public ClassRoom(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public IUserList UserListInterface { get { return this; } }

		public int Count { get { return m_Users.Count; } }

		public IUser GetUserInterface(IUser user)
		{
			return m_Users.Find(u => u == user);
		}

		/// <summary>
		/// Adds a user by name and gives back that user's own state manager.
		/// </summary>
		public IStateManager Join(string name)
		{
			User user = new User(name);
			user.m_StateManager = new StateManager(this, user);
			m_Users.Add(user);
			return user.m_StateManager;
		}
	}

	public class User : IUser
	{
		internal StateManager m_StateManager;
		private StateList m_State = new StateList(null, null);

		public User(string name)
		{
			m_State.m_Properties["Name"] = name;
		}

		public IStateList StateListInterface { get { return m_State; } }
	}

	public class StateList : IStateList
	{
		internal readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public StateList(object value, IUser creator)
		{
			Value = value;
			Creator = creator;
		}

		public object Value { get; private set; }

		public IUser Creator { get; private set; }

		public object GetProperty(string name)
		{
			object value;
			m_Properties.TryGetValue(name, out value);
			return value;
		}
	}

	public class StateManager : IStateManager, IPropertyEvents, ICommonOperations, ICommonOperationsEvents
	{
		private ClassRoom m_Room;
		private User m_User;
		private Dictionary<string, STMUserPropertyChanged> m_Hooks = new Dictionary<string, STMUserPropertyChanged>();

		public event STMUserObjectReceived eventUserObjectReceived;

		public StateManager(ClassRoom room, User user)
		{
			m_Room = room;
			m_User = user;
		}

		public IPropertyEvents Events { get { return this; } }

		ICommonOperationsEvents ICommonOperations.Events { get { return this; } }

		public ICommonOperations CommonOperationsInterface { get { return this; } }

		public IClassRoom GetClassRoomInterface(string name)
		{
			return m_Room.Name == name ? m_Room : null;
		}

		public void WhoAmI(ref IUser user)
		{
			user = m_User;
		}

		public void HookProperty(string name, STMUserPropertyChanged handler)
		{
			STMUserPropertyChanged hooked;
			m_Hooks.TryGetValue(name, out hooked);
			m_Hooks[name] = hooked + handler;
		}

		public void UnhookProperty(string name, STMUserPropertyChanged handler)
		{
			STMUserPropertyChanged hooked;
			if (m_Hooks.TryGetValue(name, out hooked))
				m_Hooks[name] = hooked - handler;
		}

		public void SetState(IClassRoom room, IItem item, IPropertyBag bag)
		{
			ChangeState(room, item, bag, StateOperation.Added);
		}

		public void RemoveState(IClassRoom room, IItem item, IPropertyBag bag)
		{
			ChangeState(room, item, bag, StateOperation.Removed);
		}

		/// <summary>
		/// Tells the users of the item (every user of the room when the item is the room), the
		/// caller left out, of each property in the bag.
		/// </summary>
		private void ChangeState(IClassRoom room, IItem item, IPropertyBag bag, StateOperation so)
		{
			List<User> users = item == room ? new List<User>(((ClassRoom)room).m_Users) : new List<User> { (User)item };
			foreach (KeyValuePair<string, object> p in ((PropertyBag)bag).Properties)
			{
				foreach (User user in users)
				{
					STMUserPropertyChanged handler;
					if (user != m_User && user.m_StateManager.m_Hooks.TryGetValue(p.Key, out handler) && handler != null)
						handler(room, user, p.Key, new StateList(p.Value, m_User), so);
				}
			}
		}

		/// <summary>
		/// Hands a copy of the object, serialized as a network would, to the user it is sent to.
		/// </summary>
		public void SendObject(IClassRoom room, IItem to, object obj)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, obj);
			stream.Position = 0;
			STMUserObjectReceived received = ((User)to).m_StateManager.eventUserObjectReceived;
			if (received != null)
				received(m_User, room, formatter.Deserialize(stream));
		}
	}
}
