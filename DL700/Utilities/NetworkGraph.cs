using System.Collections.ObjectModel;
using MTCommon;

namespace LORRIRIA.Utilities
{
    /// <summary>
    /// A graph of nodes and the links between them (the wireless mesh shown by the network graph display).
    /// </summary>
    public class Graph
    {
        /// <summary>
        /// Nodes is observable so a bound view follows additions and removals. The collection
        /// itself cannot be replaced from outside.
        /// </summary>
        public Graph(string name)
        {
            this.Name = name;
            this.Nodes = new ObservableCollection<Node>();
        }

        public string Name { get; private set; }

        public ObservableCollection<Node> Nodes { get; private set; }
    }

    /// <summary>A node of the <see cref="Graph"/>, placed at X, Y, with its links to other nodes.</summary>
    public class Node
    {
        /// <summary>
        /// ID is fixed at construction; X and Y can be moved afterwards.
        /// </summary>
        public Node(string id, double x, double y)
        {
            this.ID = id;
            this.X = x;
            this.Y = y;
            this.NodeDependencies = new ObservableCollection<NodeDependency>();
        }

        public string ID { get; private set; }

        public double X { get; set; }

        public double Y { get; set; }

        /// <summary>
        /// Tag is a free slot for caller data and is not read by this class.
        /// </summary>
        public object Tag { get; set; }

        public ObservableCollection<NodeDependency> NodeDependencies { get; private set; }
    }

    /// <summary>A link to another node, with the signal strength last heard and how many refreshes it stays fresh.</summary>
    public class NodeDependency : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Held as a byte, so RSSI ranges from 0 to 255.
        /// </summary>
        private byte rssi;
        private int staleCount;

        public NodeDependency(Node node, byte rssi)
        {
            this.Node = node;
            // The field is set directly, so construction raises no PropertyChanged.
            this.rssi = rssi;
        }

        public Node Node { get; private set; }

        public byte RSSI
        {
            get { return this.rssi; }
            // PropertyChanged is raised on every assignment, even when the value is unchanged.
            set { this.rssi = value; this.OnPropertyChanged("RSSI"); }
        }

        public int StaleCount
        {
            get { return this.staleCount; }
            set { this.staleCount = value; this.OnPropertyChanged("StaleCount"); }
        }
    }
}
