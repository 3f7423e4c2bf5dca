// Stand-in for the classroom host's programming interface (namespace STM): only the types that
// the activity calls. The real host links the teacher's computer with the students'; this
// stand-in keeps the whole classroom in one process (see ClassRoom.cs).
using System.Collections.Generic;
using STM.Enums;
using STM.Events;
using STM.Objects;

namespace STM
{
	public interface IStateManager
	{
		IPropertyEvents Events { get; }
		ICommonOperations CommonOperationsInterface { get; }
		IClassRoom GetClassRoomInterface(string name);
		void WhoAmI(ref IUser user);
	}

	public interface IPropertyEvents
	{
		void HookProperty(string name, STMUserPropertyChanged handler);
		void UnhookProperty(string name, STMUserPropertyChanged handler);
	}

	public interface ICommonOperations
	{
		ICommonOperationsEvents Events { get; }
		void SendObject(IClassRoom room, IItem to, object obj);
		void SetState(IClassRoom room, IItem item, IPropertyBag bag);
		void RemoveState(IClassRoom room, IItem item, IPropertyBag bag);
	}

	public interface ICommonOperationsEvents
	{
		event STMUserObjectReceived eventUserObjectReceived;
	}
}

namespace STM.Enums
{
	public enum StateOperation
	{
		Added,
		Removed
	}
}

namespace STM.Events
{
	public delegate void STMUserPropertyChanged(IClassRoom classRoom, IUser user, string nProperty, IStateList sl, StateOperation so);
	public delegate void STMUserObjectReceived(IUser fromUser, IClassRoom inRoom, object obj);
}

namespace STM.Objects
{
	public interface IItem
	{
	}

	public interface IUser : IItem
	{
		IStateList StateListInterface { get; }
	}

	public interface IUserList
	{
		int Count { get; }
		IUser GetUserInterface(IUser user);
	}

	public interface IUserListOwner
	{
		IUserList UserListInterface { get; }
	}

	public interface IClassRoom : IItem, IUserListOwner
	{
		string Name { get; }
	}

	public interface IStateList
	{
		object Value { get; }
		IUser Creator { get; }
		object GetProperty(string name);
	}

	public interface IPropertyBag
	{
		void SetProperty(string name, object value);
	}
}

namespace STM.Objects.GenericObjects
{
	public class PropertyBag : IPropertyBag
	{
		public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

		public void SetProperty(string name, object value)
		{
			Properties[name] = value;
		}
	}
}
