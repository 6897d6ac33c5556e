#!/usr/bin/env python3
"""Stand-in for the MetaTrader terminal and its broker (not part of the program).

It does the terminal's side of the file exchange from bar histories the user gives it:
each step it moves one bar forward in every history and writes the chart, quote, pivot,
account and ping files under the program's data folder; about every second it answers the
program's lot files in Evraria/Trades (confirms placed and modified orders, marks closed
orders and orders whose stop or target the price crossed with DELETE).

Histories are CSV files named <PAIR>-<PERIOD>.csv (period in minutes), one bar a line,
oldest first: time, open, high, low, close, volume.

    python3 stubs/terminal.py stubs/EURUSD-60.csv --balance 10000 --leverage 100 --spread 1 --step 5

Stop it with Ctrl+C.
"""
import argparse
import csv
import datetime
import os
import time

CONTRACT = 100000


def data_folder(given):
    if given:
        return given
    return os.environ.get("XDG_DATA_HOME") or os.path.join(os.path.expanduser("~"), ".local", "share")


def write(path, text):
    os.makedirs(os.path.dirname(path), exist_ok=True)
    temp = path + ".tmp"
    with open(temp, "w", encoding="utf-8") as f:
        f.write(text)
    os.replace(temp, path)


def stamp(moment):
    return moment.strftime("%Y.%m.%d %H:%M:%S")


class Chart:
    def __init__(self, path, start):
        name = os.path.splitext(os.path.basename(path))[0]
        self.name = name
        self.pair, self.period = name.split("-")
        self.bars = []
        with open(path, newline="") as f:
            for row in csv.reader(f):
                if not row or not row[1].strip():
                    continue
                moment = datetime.datetime.strptime(row[0].strip(), "%Y-%m-%d %H:%M")
                self.bars.append((moment, float(row[1]), float(row[2]), float(row[3]), float(row[4]), float(row[5])))
        self.shown = min(len(self.bars), start)

    def step(self):
        if self.shown < len(self.bars):
            self.shown += 1

    @property
    def last(self):
        return self.bars[self.shown - 1]


def pip(price):
    return 0.01 if price > 50 else 0.0001


def local_quotes(pair, price, account_currency):
    base, counter = pair[:3], pair[3:6]
    base_quote = counter_quote = 1.0
    if counter == account_currency:
        base_quote = price
    elif base == account_currency:
        counter_quote = price
    return base_quote, counter_quote


class Terminal:
    def __init__(self, args):
        self.root = data_folder(args.data)
        self.charts = [Chart(path, max(325, args.start)) for path in args.histories]
        self.balance = args.balance
        self.leverage = args.leverage
        self.spread = args.spread
        self.currency = args.currency
        self.tickets = {}
        self.next_ticket = 5000001

    def path(self, *parts):
        return os.path.join(self.root, *parts)

    def prices(self, pair):
        for chart in self.charts:
            if chart.pair == pair:
                bid = chart.last[4]
                return bid + self.spread * pip(bid), bid
        return None

    def write_market(self):
        now = datetime.datetime.now()
        for chart in self.charts:
            shown = chart.bars[max(0, chart.shown - 400):chart.shown]
            fields = [chart.pair, str(len(shown))]
            for moment, o, h, l, c, v in reversed(shown):
                fields += [moment.strftime("%Y.%m.%d %H:%M"), repr(o), repr(c), repr(h), repr(l), repr(v)]
            write(self.path("Kontrollür", "Charts", chart.name + "_CHART.dat"), ";".join(fields))

            ask, bid = self.prices(chart.pair)
            base, counter = local_quotes(chart.pair, bid, self.currency)
            quote = [chart.pair, "%.5f" % ask, "%.5f" % bid, stamp(now), "%.5f" % base, "%.5f" % base, "%.5f" % counter, "%.5f" % counter]
            write(self.path("Kontrollür", "Quotes", chart.pair + "_QUOTE.dat"), ";".join(quote))

            days = {}
            for moment, o, h, l, c, v in chart.bars[:chart.shown]:
                day = days.setdefault(moment.date(), [h, l, c])
                day[0], day[1], day[2] = max(day[0], h), min(day[1], l), c
            dates = sorted(days)
            today = days[dates[-1]]
            previous = days[dates[-2]] if len(dates) > 1 else today
            pivots = [previous[0], previous[1], previous[2], today[0], today[1]]
            write(self.path("Kontrollür", "Indicators", chart.pair + "_PIVOT.dat"), ";".join("%.5f" % p for p in pivots))

        profit = margin = 0.0
        for lot in self.tickets.values():
            profit += self.lot_profit(lot)
            margin += lot["size"] * CONTRACT * local_quotes(lot["pair"], lot["entry"], self.currency)[0] / self.leverage
        account = ["%.2f" % self.balance, "%.2f" % (self.balance + profit - margin), str(self.leverage), "%.2f" % margin,
                   "Stand-in", "1000001", self.currency, "%.2f" % profit]
        write(self.path("Evraria", "Account", "Account.dat"), ";".join(account))
        write(self.path("Evraria", "Ping", "MetaTrader_Ping.dat"), stamp(now))

    def lot_profit(self, lot):
        prices = self.prices(lot["pair"])
        if prices is None:
            return 0.0
        ask, bid = prices
        move = bid - lot["entry"] if lot["long"] else lot["entry"] - ask
        counter = local_quotes(lot["pair"], bid, self.currency)[1]
        return move * lot["size"] * CONTRACT / counter

    def answer_lots(self):
        folder = self.path("Evraria", "Trades")
        if not os.path.isdir(folder):
            return
        for name in sorted(os.listdir(folder)):
            if not name.endswith("_.dat"):
                continue
            path = os.path.join(folder, name)
            try:
                with open(path, encoding="utf-8") as f:
                    fields = f.read().split(";")
            except OSError:
                continue
            if len(fields) < 14:
                continue
            pair, position, target, stop, size, action = fields[0], fields[1], float(fields[2]), float(fields[3]), float(fields[4]), fields[8]
            prices = self.prices(pair)
            if prices is None:
                continue
            ask, bid = prices
            long = position == "Long"

            if action == "Place Order":
                ticket = str(self.next_ticket)
                self.next_ticket += 1
                entry = ask if long else bid
                self.tickets[name] = {"pair": pair, "long": long, "entry": entry, "size": size, "ticket": ticket}
                self.rewrite(path, fields, ticket, "Order Placed", entry)
            elif action == "Modify Order" and name in self.tickets:
                lot = self.tickets[name]
                self.rewrite(path, fields, lot["ticket"], "Order Modified", lot["entry"])
            elif action == "Close Order":
                self.close(name, path, fields)
            elif fields[6] == "True" and name in self.tickets:
                crossed = (bid <= stop or bid >= target) if long else (ask >= stop or ask <= target)
                if crossed:
                    self.close(name, path, fields)

    def rewrite(self, path, fields, ticket, action, entry):
        fields = list(fields)
        fields[6], fields[7], fields[8], fields[9] = "True", ticket, action, "%.5f" % entry
        write(path, ";".join(fields))

    def close(self, name, path, fields):
        lot = self.tickets.pop(name, None)
        if lot is not None:
            self.balance += self.lot_profit(lot)
        fields = list(fields)
        fields[8] = "DELETE"
        write(path, ";".join(fields))


def main():
    parser = argparse.ArgumentParser(description=__doc__.split("\n\n")[0])
    parser.add_argument("histories", nargs="+", help="<PAIR>-<PERIOD>.csv bar histories")
    parser.add_argument("--data", help="data folder (default: $XDG_DATA_HOME or ~/.local/share)")
    parser.add_argument("--balance", type=float, default=10000)
    parser.add_argument("--leverage", type=int, default=100)
    parser.add_argument("--currency", default="USD", help="account currency")
    parser.add_argument("--spread", type=float, default=1, help="spread in pips")
    parser.add_argument("--step", type=float, default=5, help="seconds between bars")
    parser.add_argument("--start", type=int, default=400, help="bars shown at the start (at least 325)")
    args = parser.parse_args()

    terminal = Terminal(args)
    last_step = time.time()
    terminal.write_market()
    while True:
        time.sleep(1)
        terminal.answer_lots()
        if time.time() - last_step >= args.step:
            last_step = time.time()
            for chart in terminal.charts:
                chart.step()
        terminal.write_market()


if __name__ == "__main__":
    try:
        main()
    except KeyboardInterrupt:
        pass
